/*
 * Caches the shared event publisher and game director from the object broker in Awake; its Update
 * does nothing.
 */
using UnityEngine;

public class DebugKeys : MonoBehaviour {

    public EventPublisher _theEventPublisher;
    public GameDirectorBase _theDirector;

    void Awake()
    {
        _theEventPublisher = ObjectBroker.Get().EventPublisher;
        _theDirector = ObjectBroker.Get().GameDirector;
    
    }

	// Update is called once per frame
	void Update () {
	
	}
}
