/*
 * Pairs keys with values in two parallel lists that Add keeps aligned by index; the list
 * constructor adopts the given lists by reference.
 */
using UnityEngine;
using System.Collections.Generic;



public class RollChart<T,U>{
    public List<T> keys = new List<T>();
    public List<U> values = new List<U>();

    public RollChart(){
    }

    public RollChart( List<T> tee, List<U> yuu){
        keys = tee;
        values = yuu; 
    }

    public void Add( T tee, U yuu){
        keys.Add(tee);
        values.Add(yuu);
    }

   
}
