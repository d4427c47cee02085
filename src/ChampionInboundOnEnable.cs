using UnityEngine;

public class ChampionInboundOnEnable : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
		LootboxAwardGUIEnabler.FindObjectOfType<LootboxAwardGUIEnabler>().Champions();
		
	}
	
	
}
