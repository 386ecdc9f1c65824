using UnityEngine;

namespace MoreMountains.CorgiEngine
{ 
	public class WeaponBar : MonoBehaviour 
	{
		public Transform ForegroundSprite;												// the sprite that we'll change the scale of (the life bar's child)
		public GameObject textNotWeapon;

		protected GameObject _weapon;															// the equipped weapon
		protected GameObject hand;													    // our Character's hand
		protected Vector3 _initialPosition;

		public Color MaxHealthColor = new Color(255f/255f,63f/255f,63f/255f);					// the color of the bar for max health
		public Color MinHealthColor = new Color(64f/255f,137f/255f,255f/255f);					// the color of the bar for min health

		protected virtual void Start()
		{
			hand = GameObject.FindGameObjectWithTag ("Hand");
		}

		protected virtual void Update()
		{   
		// The equipped weapon is the first child of the hand's first child. An empty hand hides
		// the bar with zero scale.
		if (hand.transform.childCount > 0) 
				_weapon = hand.transform.GetChild(0).GetChild(0).gameObject;
		else
			{
				GetComponent<RectTransform>().localScale = Vector3.zero;
				return;
			} 


		if(_weapon==null || _weapon.name == "Unarmed")
			{	
			GetComponent<RectTransform>().localScale = Vector3.zero;
				return;
			}

			// Rank 0 shows textNotWeapon.
			if(_weapon.GetComponent<ItemCollide>().rank == 0)
					textNotWeapon.SetActive (true);
			else
					textNotWeapon.SetActive (false);

			GetComponent<RectTransform>().localScale = new Vector3 (0.01f,0.01f,0.01f);
			float durability=_weapon.GetComponent<ItemCollide>().durability;

			// The bar's x scale is the durability itself, so 0.5 draws a half-length bar and 1 a
			// full one.
			ForegroundSprite.localScale=new Vector3(durability,1,1);
		}	
	}
}
