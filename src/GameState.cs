/*
 * One game phase as a component; GameStateManager keeps exactly one of them enabled.
 */
using UnityEngine;

public class GameState : MonoBehaviour
{
}
