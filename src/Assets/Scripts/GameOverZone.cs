/*
 * Catches objects that fall into a zone. A ball entering it is switched off through its
 * BallControl, then shown as a splash using the first inactive splash object, with a water-drop
 * sound. While up is false, items are hidden and any jelly or boss that reaches the zone ends the
 * game.
 */
using UnityEngine;

public class GameOverZone : MonoBehaviour {
    public GameManager _gameManager;
    public GameObject[] ballSplash;
    public UIManager _uiManager;
    public bool up;
    private void OnTriggerEnter2D(Collider2D coll) {
        if(coll.tag == "Ball") {            
            if(_uiManager.firstTutorial == 3) {
                _uiManager.FirstTutorial(3, coll.transform.position);
            } 
            coll.GetComponent<BallControl>().SetFalse();
            // If every splash object is already active, no splash or sound plays for that ball.
            for (int i = 0; i < ballSplash.Length; i++) {
                if (!ballSplash[i].activeSelf) {
                    ballSplash[i].transform.position = coll.transform.position;
                    ballSplash[i].SetActive(true);
                    _gameManager.WaterDropSoundPlay();
                    break;
                }
            }
        }
        if (!up) {
            if (coll.tag == "Item") {
                coll.gameObject.SetActive(false);
            }
            else if (coll.tag == "Jelly") {
                _gameManager.GameOver();
            }
            else if (coll.tag == "Boss") {
                _gameManager.GameOver();
            }
        }
    }    
}
