using UnityEngine;

/// <summary>
/// Counts outstanding pushes; Pop reports true only when the count returns exactly to zero.
/// </summary>
public class GridReadinessManager
{
    public int currentCount;
    public bool reportedZero;

    public void Push()
    {
        currentCount++;
    }

    public bool Pop()
    {
        currentCount -= 1;
        if (currentCount < 0)
        {
            // A count below zero is only logged, and Pop then returns false.
            Debug.Log("Whut");
        }

        return currentCount == 0;
    }
}
