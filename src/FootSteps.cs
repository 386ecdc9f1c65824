/*
 * Plays footstep clips through the SoundManager and turns a collider on or off on an optional
 * Weapon object. PlaySound skips when there are no clips or the parent CorgiController is not
 * moving.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;

public class FootSteps : MonoBehaviour {

    public AudioClip[] footStepsSFX;
    int currentFootStep;
    public GameObject Weapon;

    public void ActiveWeapon()
    {
        if(Weapon != null)
            Weapon.GetComponent<BoxCollider2D>().enabled = true;
    }

    void DesactiveWeapon()
    {
        if (Weapon != null)
            Weapon.GetComponent<BoxCollider2D>().enabled = false;
    }

    public void PlaySound()
    {
        if (footStepsSFX.Length == 0)
        {
            return;
        }

        if(GetComponentInParent<CorgiController>()._speed == Vector2.zero)
        {
          
            return;
        }

        PersistentSingleton<SoundManager>.Instance.PlaySound(footStepsSFX[currentFootStep], transform.position);
        currentFootStep++;
        // The index wraps after 1 or at the array length, so only the first two clips play. With
        // three clips it goes 0,1,0, and with one clip it goes 0→1→0.
        if (currentFootStep > 1 || currentFootStep >= footStepsSFX.Length)
            currentFootStep = 0;
    }
}
