/*
 * Resolves the inspector flags into a team string each frame: "blue" or "red", cleared to null
 * when both flags are set, and left unchanged when neither is.
 */
using UnityEngine;

public class Team : MonoBehaviour
{
    public bool teamBlue;
    public bool teamRed;

    private string team;
	void Start ()
    {
        
	}
	
	void Update ()
    {
		if (teamBlue && teamRed)
        {
            teamBlue = false;
            teamRed = false;
            team = null;
        }

        if (teamBlue)
            team = "blue";
        if (teamRed)
            team = "red";
    }

    public string GetTeam()
    {
        return team;
    }
}
