/*
 * Moves a collected star toward the top-left goal. Once it rises past y 2.9, it awards stars,
 * plays the end sound and deactivates itself 0.3 seconds later.
 */
using UnityEngine;
using System.Collections;

public class StarControl : MonoBehaviour
{
	Vector3 goalPos = new Vector3 (-2.25f, 3f, 0f);
	Vector3 direction;
	public Rigidbody2D _rigidbody;
	GameManager _gameManager;
	public SpriteRenderer _spriteRenderer;
	bool stop;
	WaitForSeconds delay = new WaitForSeconds (.05f);
	WaitForSeconds setFalseDelay = new WaitForSeconds (.3f);

	public bool rewardStar;
	public ShopManager _shopManager;
	
	void Start ()
	{
		_gameManager = GameObject.FindWithTag ("GameManager").GetComponent<GameManager> ();
		_shopManager = GameObject.FindWithTag ("ShopManager").GetComponent<ShopManager> ();
	}
	
	
	void OnEnable ()
	{
		stop = false;
		// Direction is fixed at enable time from the current position, with length 2.
		direction = (goalPos - transform.position).normalized * 2f;
		
		StopCoroutine ("GuideOn");
		StartCoroutine ("GuideOn");
		
		_spriteRenderer.enabled = true;
	}
	
	void FixedUpdate ()
	{
		// stop keeps later physics steps from awarding again during the 0.3-second wait.
		if (transform.position.y > 2.9f && !stop) {
			
			if (rewardStar) {
				_gameManager.StarUp (10);
				
				_gameManager.StarEndSoundPlay ();
				
				StopCoroutine ("GuideOn");
				
				_rigidbody.velocity = Vector2.zero;
				_spriteRenderer.enabled = false;
				StartCoroutine ("SetFalse");
				stop = true;
			} else {
				// Ordinary stars give 2 when the selected bar index is 5, otherwise 1; reward
				// stars give 10.
				if (_shopManager.effectNum == 5) {
					_gameManager.StarUp (2);	
				} else {
					_gameManager.StarUp (1);	
				}
				
				_gameManager.StarEndSoundPlay ();
				
				StopCoroutine ("GuideOn");
				
				_rigidbody.velocity = Vector2.zero;
				_spriteRenderer.enabled = false;
				StartCoroutine ("SetFalse");
				stop = true;
			}
		}
	}
	
	IEnumerator GuideOn ()
	{
		// Velocity steps from -3 to 7 times direction every 0.05 seconds, so the star first backs
		// away from the goal and ends moving toward it at 14 units per second.
		for (int i = -3; i < 8; ++i) {
			_rigidbody.velocity = direction * i;
			yield return delay;
		}
	}
	
	IEnumerator SetFalse ()
	{
		yield return setFalseDelay;
		
		gameObject.SetActive (false);
	}
}
