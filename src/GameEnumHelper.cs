/*
 * Static lookups that answer whether a game mode is one of the two PvP modes or one of the nine
 * map modes, and whether a cost type is one of the twelve A–D raw materials. Membership is a
 * linear scan of fixed lists, so any value not listed, including enum members added later, reads
 * as false.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class GameEnumHelper
{
    private static readonly List<GameModes> pvpModes = new List<GameModes>()
    {
        GameModes.PHOTON_VER_1V1, GameModes.PHOTON_VER_2V2
    };

    private static readonly List<GameModes> mapModes = new List<GameModes>()
    {
        GameModes.Map_Defence, GameModes.Map_Duel, GameModes.Map_Survival, GameModes.Map_Blitz,
        GameModes.Map_Spy, GameModes.Map_Sweep, GameModes.Map_Pilotless, GameModes.Map_AirRaid, GameModes.Map_Boss
    };
    
    //机组：原料
    private static readonly CostType[] gears = {
        CostType.A1, CostType.A2, CostType.A3, CostType.B1,  CostType.B2, CostType.B3,
        CostType.C1, CostType.C2, CostType.C3, CostType.D1,  CostType.D2, CostType.D3
    };

    public static bool IsPvpMode(GameModes gameMode)
    {
        return pvpModes.Contains(gameMode);
    }
    
    public static bool IsMapMode(GameModes gameMode)
    {
        return mapModes.Contains(gameMode);
    }
    
    public static bool IsGear( CostType costType )
    {
        for ( int i=0; i<gears.Length; i++ )
        {
            if ( gears[i] == costType )
            {
                return true;
            }
        }
        return false;
    }
}
