/*
 * Adds nothing to GuideStepTrigger and behaves exactly as a plain arrow step.
 */
using UnityEngine;

public class GuideStepCreateRoomTrigger : GuideStepTrigger
{

}
