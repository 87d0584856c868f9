/*
 * Counts ball hits on a boss. Each hit lowers damage by one, plays the damage sound and places the
 * first free effect from the shared boss pool at the boss. At zero or less, a pooled puff is shown
 * there and the puff sound plays. BossStar then gets the position and star count, the boss is
 * deactivated and the game manager checks for an all-clear.
 */
using UnityEngine;

public class BossControl : MonoBehaviour
{
    public int star;
    public int damage;
    GameManager _gameManager;

    private void Awake()
    {
        _gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Ball")
        {
            damage--;
            _gameManager.BossDamageSoundPlay();
            for (int i = 0; i < GameManager.bossEffectPool.Count; i++)
            {
                if (!GameManager.bossEffectPool[i].activeSelf)
                {
                    GameManager.bossEffectPool[i].transform.position = transform.position;
                    GameManager.bossEffectPool[i].SetActive(true);
                    break;
                }
            }
            if (damage <= 0)
            {
                for (int i = 0; i < GameManager.puffPool.Count; i++)
                {
                    if (!GameManager.puffPool[i].activeSelf)
                    {
                        GameManager.puffPool[i].transform.position = transform.position;
                        GameManager.puffPool[i].SetActive(true);
                        break;
                    }
                }
                _gameManager.PuffSoundPlay();
                _gameManager.BossStar(transform.position, star);
                // Deactivated before AllClearCheck, so that check finds this boss already
                // inactive.
                gameObject.SetActive(false);
                _gameManager.AllClearCheck();
            }
        }
    }
}
