/*
 * Shows a team by putting its logo sprite on this renderer.
 */
using UnityEngine;

public class TeamName : MonoBehaviour {

    public void setTeam(TeamConfig.Team team) {
        GetComponent<SpriteRenderer>().sprite = team.logo;
    }
}
