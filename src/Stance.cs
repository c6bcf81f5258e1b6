/*
 * A named stance with a description; ToString and PrintStanceInfo both show its name.
 */
using UnityEngine;

public class Stance
{
    public string StanceName;
    public string Description;

    public void PrintStanceInfo()
    {
        Debug.Log("-" + StanceName);
    }

    public override string ToString()
    {
        return StanceName;
    }
}
