using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace MoreMountains.CorgiEngine
{	
	public class MeleeWeapon : MonoBehaviour 
	{
		public LayerMask CollisionMask;
		public int Damage;
		public GameObject HitEffect;
		public GameObject Owner;

		public AudioClip parrySFX;

		public bool isAttacking;
	
		/// <summary>
		/// When the object collides with something
		/// </summary>
		/// <param name="collider">Collider.</param>
		protected virtual void OnTriggerEnter2D(Collider2D collider)
		{
		
			// if what we're colliding with isn't part of the CollisionMask, we do nothing and exit
			if ((CollisionMask.value & (1 << collider.gameObject.layer)) == 0)
				return;

			
			// if we're colliding with the Owner, we do nothing and exit
			bool		isOwner = (collider.gameObject == Owner);
			if (isOwner)
				return;

			// Once a hit lands, isAttacking stays true and every later contact is ignored until
			// something else clears it.
			if (isAttacking)
				return;


			CanTakeDamage takeDamage = (CanTakeDamage)collider.GetComponent(typeof(CanTakeDamage));
		
			if (takeDamage!=null)
			{ 
				if (collider.tag == "Player") {

				// A ready parry is used up: no damage, one stamina to the player, and the owner's
				// MonsterAI plays Parry and drops to zero stamina. Owner must carry MonsterAI.
				if (collider.GetComponent<CharacterMelee> ().canParry) {
					collider.GetComponent<CharacterMelee> ().canParry = false;
					collider.GetComponent<CharacterMelee> ().staminaAmount = collider.GetComponent<CharacterMelee> ().staminaAmount + 1;
					Owner.GetComponent<MonsterAI> ()._animator.SetBool ("Parry", true);
					Owner.GetComponent<MonsterAI> ().staminaAmount = 0;
					StartCoroutine (RoutineParryOff ());
					return;
				}
					// A hit on the player returns here and skips OnCollideOther. Other damageable
					// targets fall through to it.
					OnCollideTakeDamage (collider, takeDamage);
					isAttacking = true;
					return;
				} else {
					OnCollideTakeDamage(collider,takeDamage);
					isAttacking = true;
				}
			}	
			OnCollideOther (collider);
		}


		/// <summary>
		/// What happens when we collide with something we can potentially deal damage to
		/// </summary>
		/// <param name="collider">Collider.</param>
		/// <param name="takeDamage">Take damage.</param>
		protected virtual void OnCollideTakeDamage(Collider2D collider, CanTakeDamage takeDamage)
		{
			Instantiate (HitEffect, collider.transform.position, collider.transform.rotation) ;
		
			takeDamage.TakeDamage (Damage,this.gameObject);
			DisableMeleeWeapon ();
		
		// A weapon with isGetIt loses its collider after its first hit.
		if(GetComponent<ItemCollide>().isGetIt)
			GetComponent<BoxCollider2D>().enabled = false;
		
		// "Unarmed" never loses durability.
		if(gameObject.name != "Unarmed")
			GetComponent<ItemCollide>().DurabilityLoss();
		}

		/// <summary>
		/// What happens when we collide with something we can't deal damage to
		/// </summary>
		/// <param name="collider">Collider.</param>
		protected virtual void OnCollideOther(Collider2D collider)
		{
			DisableMeleeWeapon();
		}

		/// <summary>
		/// Disables the damage area.
		/// If you want your sword to last more than one hit, 
		/// change this function's behaviour here (return;?)
		/// of in a child class.
		/// </summary>
		protected virtual void DisableMeleeWeapon()
		{
			
		}



		void CancelParry()
		{
			GameObject.Find ("Parry").GetComponent<Text>().color = new Color (1, 1, 1, 0);
		}
	
		IEnumerator RoutineParryOff()
		{
			yield return new WaitForSeconds (0.1f);
			Owner.GetComponent<MonsterAI> ()._animator.SetBool ("Parry", false);
			// An unarmed parry does not make the enemy throw.
			if(gameObject.name != "Unarmed")
				Owner.GetComponent<PropsEnemy> ().ThrowObject (-200);	
			PersistentSingleton<SoundManager>.Instance.PlaySound(parrySFX,transform.position);
			// CancelParry hides the text after 5 seconds, whatever the fade has reached.
			Invoke ("CancelParry",5);
			 GameObject tempParryImage = GameObject.Find("Parry");
			tempParryImage.GetComponent<Text>().color = new Color(1, 1, 1,1);
			// Alpha starts at 1 and drops 0.1 every 0.2 seconds, about ten steps or two seconds.
			while(0 < tempParryImage.GetComponent<Text>().color.a)
			{
				yield return new WaitForSeconds(0.2f);
				float newA = tempParryImage.GetComponent<Text>().color.a - 0.1f;
				tempParryImage.GetComponent<Text>().color = new Color(1, 1, 1,newA);
			}
		}

	}
}
