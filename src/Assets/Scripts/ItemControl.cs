/*
 * Falling power-up. Each time it is enabled, it shows the sprite for itemNum and moves down at
 * speed. On touching the Player, it plays that item's sound, applies the item through the player
 * control reached via the GameManager-tagged object, and switches itself off.
 */
using UnityEngine;

public class ItemControl : MonoBehaviour {    
    public int itemNum;
    int randomNum;

    public SpriteRenderer _spriteRenderer;
    public Sprite[] itemSprite;
    public Rigidbody2D _rigidbody;
    public float speed;
    GameManager _gameManager;
    private void Awake()
    {
        _gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
    }
    private void OnEnable() {
        // JellyControl sets itemNum before enabling a pooled item, so this picks up the new value.
        _spriteRenderer.sprite = itemSprite[itemNum];
        _rigidbody.velocity = Vector2.zero;
        _rigidbody.velocity = Vector2.down * speed;        
    }
    private void OnTriggerEnter2D(Collider2D coll) {
        if(coll.gameObject.tag == "Player"){            
            _gameManager.ItemSoundPlay(itemNum);
            _gameManager._playerControl.ItemActive(itemNum);
            gameObject.SetActive(false);
        }
    }
    void ItemSet()
    {
        if (_gameManager.score - 123 > 1500)
        {
            randomNum = Random.Range(0, 11);
        }
        else
        {
            randomNum = Random.Range(0, 12);
        }

        // Rolls 0 to 2 give item 3, rolls 3 to 5 give item 2, rolls 6 to 8 give item 1, and higher
        // rolls give item 0.
        if (randomNum > 8)
        {
            itemNum = 0;
        }
        else if (randomNum > 5)
        {
            itemNum = 1;
        }
        else if (randomNum > 2)
        {
            itemNum = 2;
        }
        else
        {
            itemNum = 3;
        }
        _spriteRenderer.sprite = itemSprite[itemNum];
    }
}
