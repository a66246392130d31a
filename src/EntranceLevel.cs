/*
 * Trigger on a level part's exit that reports the player crossing it to the part's root LevelPart,
 * either as an exit or as an entry depending on the side.
 */
using UnityEngine;

/// <summary>
/// Компонент обычного выхода, при достижении которого, происходит генерацию нового уровня
/// </summary>
public class EntranceLevel : MonoBehaviour {

    /// <summary>
    /// Направление выхода
    /// </summary>
    public ConnectionDirection direction;

    private void OnTriggerEnter2D(Collider2D other) {
        if (other.CompareTag("Player")) {

            // The sign of exit X minus player X gives the player's side: with a Right exit at x 5
            // and the player at 3, the result 2 means Exit; with the player at 7 it means Enter.
            if (-other.transform.position.x + transform.position.x > 0 && direction == ConnectionDirection.Right||
                -other.transform.position.x + transform.position.x < 0 && direction == ConnectionDirection.Left) {
                LevelPart levelPart = transform.root.GetComponent<LevelPart>();
                levelPart.Exit( direction);
            }

            if (-other.transform.position.x + transform.position.x < 0 && direction == ConnectionDirection.Right||
                -other.transform.position.x + transform.position.x > 0 && direction == ConnectionDirection.Left) {
                LevelPart levelPart = transform.root.GetComponent<LevelPart>();
                levelPart.Enter();
            }

           

        }
    }
}
