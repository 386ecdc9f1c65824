// Stand-in for the platformer-engine asset's character: health, hideout and last door, melee
// state, and a controller that moves its object by its speed each frame.
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
	public interface CanTakeDamage
	{
		void TakeDamage(int damage, GameObject instigator);
	}

	public class BehaviorParameters
	{
		public float MovementSpeed;
	}

	/// <summary>The player and the monsters both carry one, so a weapon's hit reaches either.</summary>
	public class CharacterBehavior : MonoBehaviour, CanTakeDamage
	{
		public int Health;
		public GameObject currentHideout;
		/// <summary>0 left, 1 right, 2 vertical, as Entrances sets it.</summary>
		public int currentLastDoor;
		public BehaviorParameters DefaultBehaviorParameters = new BehaviorParameters();

		public void GiveHealth(int health, GameObject instigator) { Health += health; }

		public void TakeDamage(int damage, GameObject instigator) { Health -= damage; }
	}

	public class CharacterMelee : MonoBehaviour
	{
		public bool isRecSta;
		public bool canParry;
		public bool isAttacking;
		public int staminaAmount;
	}

	public class CorgiController : MonoBehaviour
	{
		public Vector2 _speed;

		public Vector2 Speed { get { return _speed; } }

		public void SetHorizontalForce(float x) { _speed.x = x; }

		protected virtual void Update()
		{
			transform.position = (Vector2)transform.position + _speed * Time.deltaTime;
		}
	}

	public class GameManager : MonoBehaviour
	{
		public bool CanMove = true;
	}

	public class GUIManager : MonoBehaviour
	{
		public GameObject deathSplash2;
	}

	public class DialogueZone : MonoBehaviour
	{
		public string[] Dialogue;
		public bool _activable;
		public BoxCollider2D _boxCollider;

		protected virtual void Awake()
		{
			if (_boxCollider == null)
				_boxCollider = GetComponent<BoxCollider2D>();
		}
	}
}
