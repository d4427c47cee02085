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
		this.hiddenButton.SetActive(true);
		
		base.gameObject.SetActive(false);
	}
	
	public void OpenBox()
	{
		bool flag = LootboxController.instance.OpenBox();
		
		if (flag)
		{
			this.hiddenButton.SetActive(false);
			
			bool flag2 = LootboxController.instance.OpenedWasEliteBox();
			
			if (flag2)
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
