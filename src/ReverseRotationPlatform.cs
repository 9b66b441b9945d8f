/*
 * Sends ReverseRotation to the chased object on landing and again on leaving, so the flip lasts
 * only while the corgi stands on this platform.
 */
using UnityEngine;

public class ReverseRotationPlatform : Platform {

    public override void JumpedOn(Corgi corgi) {
        base.JumpedOn(corgi);
        corgi.ChaseObject.SendMessage("ReverseRotation");
    }

    public override void JumpedOff(Corgi corgi) {
        base.JumpedOff(corgi);
        corgi.ChaseObject.SendMessage("ReverseRotation");
    }
}
