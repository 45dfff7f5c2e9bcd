using UnityEngine;

/// <summary>
/// Player.
/// </summary>
public class Player : LifeMethods 
{
	/// <summary>
	/// Requires the parent object to carry a GameManager, whose guiManager is told about each new
	/// boomerang.
	/// </summary>
	[Header ("Player : ")]
	private Animator _animator;
	public Transform hand;
	public GameObject boomerangs;

	private GameManager parent;

	private float bVertical;
	private float bHorizontal;
	private bool canAttack = true;

	public int NumberOfBoomerangs = 5;
	
	private void Start()
	{
		//Grab references for components we need so we can use them later
		parent = transform.parent.GetComponent<GameManager>();
		_animator = GetComponent<Animator>();
	}

	private void FixedUpdate ()
	{
		//Record the player's inputs, move in that direction and try to throw a boomerang
		if (alive)
		{
			// The last nonzero movement input is kept in horizontal and vertical, so the facing
			// stays put once the stick is released.
			if (Input.GetAxis ("Horizontal") != 0 || Input.GetAxis ("Vertical") != 0)
			{
				horizontal = Input.GetAxis ("Horizontal");
				vertical = Input.GetAxis ("Vertical");
				MoveToDirection(new Vector2(horizontal, vertical));
			}
			bHorizontal = Input.GetAxis ("BoomerangH");
			bVertical = Input.GetAxis ("BoomerangV");
		
			ThrowBoomerang ();
		}
	}
	
	private void LateUpdate()
	{
		// While attacking, the animator keeps the throw direction set in ThrowBoomerang instead of
		// the movement direction.
		if (canAttack)
		{
			_animator.SetFloat ("horizontal", horizontal);
			_animator.SetFloat ("vertical", vertical);
		}
	}
	
	/// <summary>
	/// Throws the boomerang.
	/// </summary>
	public void ThrowBoomerang()
	{
		if (Input.GetAxis ("BoomerangV") != 0 || Input.GetAxis ("BoomerangH") != 0) 
		{
			// canAttack and the supply both gate a throw: at most one throw per 0.25 seconds, and
			// none once the count reaches zero.
			if (canAttack && NumberOfBoomerangs > 0) 
			{
				NumberOfBoomerangs --;

				GameObject _boomerangObject = Instantiate(boomerangs, hand.position, Quaternion.identity) as GameObject;
				BoomerangBase _boomerang = _boomerangObject.GetComponent<BoomerangBase>();
				// Raw axis values are passed on, so a diagonal stick throws diagonally.
				_boomerang.SetDirection(bHorizontal, bVertical);
				_boomerang.thrower = this.gameObject;

				canAttack = false;
				_animator.SetFloat ("horizontal", bHorizontal);
				_animator.SetFloat ("vertical", bVertical);
				_animator.SetBool ("attack", true);
				
				// The name must match the ReleaseAttack method exactly; Invoke finds it by string.
				Invoke ("ReleaseAttack", 0.25f);

				parent.guiManager.boomerang = _boomerang;
			}
		}
	}
	
	private void ReleaseAttack()
	{
		_animator.SetBool ("attack", false);
		canAttack = true;
	}

	/// <summary>
	/// On contact with a living enemy, both the player and the enemy lose a life.
	/// </summary>
	/// <param name="coll">The collision involving this object.</param>
	private void OnCollisionEnter2D(Collision2D coll)
	{
		if(coll.gameObject.tag == "Enemy")
		{
			EnemyBase _enemy = coll.gameObject.GetComponent<EnemyBase>();
			// Dead enemies that still collide do no harm, so one contact costs one life on each
			// side.
			if(_enemy.alive)
			{
				GetComponent<AudioSource>().Play();
				// Optional notification: the parent need not handle PlayerHurt.
				transform.parent.SendMessage("PlayerHurt", SendMessageOptions.DontRequireReceiver);
				LoseLife(1);
				_enemy.LoseLife(1);
			}
		}
	}
}
