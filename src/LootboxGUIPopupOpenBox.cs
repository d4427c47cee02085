/*
 * Runs the box-opening popup. OpenBox asks LootboxController to open a box and plays the elite or
 * basic animation with its sound, or hides the popup and reports failure to LootboxGUI.
 * AnimationFinished has LootboxGUI close this popup, which moves on to the result panel.
 */
using UnityEngine;

public class LootboxGUIPopupOpenBox : MonoBehaviour, LootboxInterface
{
	public Animator lootboxAnimation;

	public AudioSource lootboxIdleSound;
	
	public GameObject hiddenButton;

	public AudioSource lootboxOpenSound;
	
	private void Start()
	{
	}
	
	public void disableMe()
	{
		// The hidden button comes back here because OpenBox hides it while the animation plays.
		this.hiddenButton.SetActive(true);
		
		base.gameObject.SetActive(false);
	}
	
	public void OpenBox()
	{
		if (LootboxController.instance.OpenBox())
		{
			this.hiddenButton.SetActive(false);
			
			if (LootboxController.instance.OpenedWasEliteBox())
			{
				this.lootboxAnimation.SetTrigger("lootboxOpenElite");
			}
			else
			{
				this.lootboxAnimation.SetTrigger("lootboxOpenBasic");
			}

			this.lootboxIdleSound.Stop();

			this.lootboxOpenSound.Play();
		}
		else
		{
			this.disableMe();
			
			FindObjectOfType<LootboxGUI>().OpenLootboxFailed();
		}
	}
	
	public void AnimationFinished()
	{
		FindObjectOfType<LootboxGUI>().ClosePanel(false);

		this.lootboxIdleSound.Play();
	}
}
