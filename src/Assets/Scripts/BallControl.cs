/*
 * Keeps a ball at constant speed and reacts to its contacts. A jelly with the same number, or any
 * jelly while rainbow or fever is set, is told to explode. Otherwise the ball takes that jelly's
 * number and colour, shows a pooled change effect and plays a sound. Touching a Player object
 * calls barCountUp on the game manager's _jellyMaker.
 */
using UnityEngine;

public class BallControl : MonoBehaviour
{
    public int ballNum;
    public float speed = 5f;
    public bool rainbow;
    public bool fever;
    /// <summary>
    /// Indexed by ballNum, so it needs an entry for every jelly number the ball can take.
    /// </summary>
    public Color[] ballColor;
    public SpriteRenderer _spriteRenderer;
    public Rigidbody2D _rigidbody;
    GameManager _gameManager;
    JellyControl _jellyControl;
    Vector3 bigBallScale = Vector3.one * 1.5f;

    private void Awake()
    {
        _gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
    }

    private void OnEnable()
    {
        ColorSet();
        // A ball re-enabled while still moving keeps its direction; only a ball at rest is
        // launched straight up.
        if (_rigidbody.velocity == Vector2.zero)
        {
            _rigidbody.velocity = Vector2.up * speed;
        }
    }

    void FixedUpdate()
    {
        // Resets the magnitude to speed each step but keeps the direction, so bounces change only
        // direction; a zero velocity stays zero.
        _rigidbody.velocity = _rigidbody.velocity.normalized * speed;
    }

    public void ColorSet()
    {
        _spriteRenderer.color = ballColor[ballNum];
    }

    public void BigBallOn(bool on)
    {
        if (on)
        {
            transform.localScale = bigBallScale;
        }
        else
        {
            transform.localScale = Vector3.one;
        }
    }

    public void SetFalse()
    {
        // The ball is already inactive when GameOverCheck runs.
        gameObject.SetActive(false);
        _gameManager.GameOverCheck();
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Jelly")
        {
            _jellyControl = coll.gameObject.GetComponent<JellyControl>();
            if (_jellyControl.jellyNum == ballNum || rainbow || fever)
            {
                _jellyControl.Explode();
            }
            else
            {
                ballNum = _jellyControl.jellyNum;
                ColorSet();
                // Uses the first inactive effect in the new colour's pool; if all are active, no
                // effect is shown.
                for (int i = 0; i < GameManager.ballChangeEffectPool[ballNum].Count; i++)
                {
                    if (!GameManager.ballChangeEffectPool[ballNum][i].activeSelf)
                    {
                        GameManager.ballChangeEffectPool[ballNum][i].transform.position = transform.position;
                        GameManager.ballChangeEffectPool[ballNum][i].SetActive(true);
                        break;
                    }
                }
                _gameManager.BallChangeSoundPlay();
            }
        }
        else if (coll.gameObject.tag == "Player")
        {
            _gameManager._jellyMaker.barCountUp();
        }
    }
}
