/*
 * Owns one instance of each of the three maneuvers and forwards Init, Prepare and Update to them.
 * The player's AerobaticType picks the target: Climbout and FlipFlop have their own handlers, and
 * every other type goes to the horizontal roll. If a previous maneuver is still marked as in its
 * last step, Prepare first ends all three without resetting the camera.
 */
using UnityEngine;

public class AerobaticsManager{

    private PlayerControl5 playerControl;

    private AerobaticHorizRoll horizRoll = new AerobaticHorizRoll();

    private AerobaticFlipFlop flipFlop = new AerobaticFlipFlop();

    private AerobaticClimbout climbout = new AerobaticClimbout();

    public void Init(ExecuteOrder executeOrder)
    {

        playerControl = executeOrder.playerControl;
        playerControl.AerobaticLastStep = false;
        flipFlop.Init(executeOrder);
        horizRoll.Init(executeOrder);
        climbout.Init(executeOrder);
    }


    public void Prepare()
    {
        if(playerControl.AerobaticLastStep)
        {
            horizRoll.ResetEnd(false);
            flipFlop.ResetEnd(false);
            climbout.ResetEnd(false);
        }

        if (playerControl.AerobaticType == AerobaticType.Climbout)
        {
            climbout.Prepare();
        }
        else if (playerControl.AerobaticType == AerobaticType.FlipFlop)
        {
            flipFlop.Prepare();
        }
        else
        {
            horizRoll.Prepare();
        }
    }


    public void Update()
    {
        if (playerControl.AerobaticType == AerobaticType.Climbout)
        {
            climbout.Update();
        }
        else if(playerControl.AerobaticType == AerobaticType.FlipFlop)
        {
            flipFlop.Update();
        }
        else
        {
            horizRoll.Update();
        }
    }
}
