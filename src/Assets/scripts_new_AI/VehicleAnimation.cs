/*
 * Overrides Roll, Jump and Run with empty bodies, so calling them on this type does nothing.
 */
using UnityEngine;

public class VehicleAnimation : LocomotionAnimation {
	
	public override void Roll(PlayerInPut.DirectionInput dir) {
		
    }

    public override void Jump(PlayerInPut.JumpState jState)
    {
		
    }

    public override void Run(PlayerInPut.DirectionInput dir, float mouseX)
    {
		
    }
}
