/*
 * Ends the demo through the combat controller when activated and remembers that it has done so.
 */
using UnityEngine;

public class EndDemoTrigger : EndTrigger {
	bool activated;
	public override void Activate(){
		CombatController.combatcontroller.EndDemo();
		activated=true;
	}
	
	public override bool HasActivated(){

		return activated;
	}

}
