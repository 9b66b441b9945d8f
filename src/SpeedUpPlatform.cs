/*
 * Sends SpeedUp to the chased object on landing and NormalSpeed on leaving, so the boost lasts
 * only while the corgi stays on this platform.
 */
using UnityEngine;

public class SpeedUpPlatform : Platform {    
    public override void JumpedOn(Corgi corgi) {
        base.JumpedOn(corgi);
        corgi.ChaseObject.SendMessage("SpeedUp");
    }

    public override void JumpedOff(Corgi corgi) {
        base.JumpedOff(corgi);
        corgi.ChaseObject.SendMessage("NormalSpeed");
    }
}
