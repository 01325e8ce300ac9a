/*
 * Spawns player prefabs at scene start, then destroys itself. If a "PLAYERS" object exists, each
 * of its children passes its team and controller index to a new player. Otherwise one player is
 * spawned per spawn point, the first two are blue and the rest red, and the controller index
 * follows spawn order.
 */
using UnityEngine;

public class GameInitializer : MonoBehaviour
{
    [SerializeField] private GameObject playerPrefab;
    [SerializeField] private Transform[] spawnPoints;

    private void Start()
    {
        if(GameObject.Find("PLAYERS") != null)
        {
            Transform playersParent = GameObject.Find("PLAYERS").transform;

            for(int i = 0; i < playersParent.childCount; i++)
            {
                int index = playersParent.GetChild(i).GetComponent<ControllerInput>().ControllerIndex;
                bool isBlue = (playersParent.GetChild(i).GetComponent<Team>().teamBlue) ? true : false;
                // Child i uses spawnPoints[i], so there must be at least as many spawn points as
                // children.
                GameObject player = Instantiate(playerPrefab, spawnPoints[i].position, Quaternion.identity);
                player.GetComponent<Team>().teamBlue = isBlue;
                player.GetComponent<Team>().teamRed = !isBlue;
                // Every second child (i = 1, 3, ...) gets playerOne cleared.
                if ((i + 1)%2 == 0)
                {
                    player.GetComponentInChildren<PlayerController>().playerOne = false;
                } 

                // Overwrites the index the new player's ControllerInput took from its counter.
                player.GetComponent<ControllerInput>().SetIndex(index);
            }
        }
        else
        {
            for (int i = 0; i < spawnPoints.Length; i++)
            {

                GameObject player = Instantiate(playerPrefab, spawnPoints[i].position, Quaternion.identity);
                player.GetComponent<Team>().teamBlue = i <= 1;
                player.GetComponent<Team>().teamRed = i > 1;

                player.GetComponent<ControllerInput>().SetIndex(i);
            }
        }

        Destroy(this.gameObject);
    }

    private void OnDrawGizmos()
    {
        for(int i = 0; i < spawnPoints.Length; i++)
        {
            Gizmos.DrawSphere(spawnPoints[i].position, 0.5f);
        }
    }
}
