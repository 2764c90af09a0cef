/// <summary>
/// Static arrays of frame names for a waiting walk animation, a game-start animation, a warning
/// animation and a poster sequence, plus a float array that goes with the posters. waitingAnimFrame
/// holds eleven names, startGameAnimFrame and warnningAnimFrame hold twelve each, and PostersFrame
/// holds ten. PostersFrameGapTime also holds ten values, the same count as PostersFrame. All arrays
/// are public, static and writable, so any change made at runtime is seen by every reader.
/// </summary>
public class FrameAnimatonFramesData 
{
	public static string[] waitingAnimFrame = new string[]{
                                                "walk0000",
                                                "walk0001",
                                                "walk0002",
                                                "walk0003",
                                                "walk0004",
                                                "walk0005",
                                                "walk0006",
                                                "walk0007",
                                                "walk0008",
                                                "walk0009",
                                                "walk0011"};                                          

    public static string[] startGameAnimFrame = new string[]{
															 "startanim_001",
															 "startanim_002",
															 "startanim_003",
                                                             "startanim_004",
                                                             "startanim_005",
                                                             "startanim_006",
                                                             "startanim_007",
                                                             "startanim_008",
                                                             "startanim_009",
                                                             "startanim_010",
                                                             "startanim_011",
                                                             "startanim_012"};

    public static string[] warnningAnimFrame = new string[]{
                                                            "warnning_001",
                                                            "warnning_002",
                                                            "warnning_003",
                                                            "warnning_004",
                                                            "warnning_005",
                                                            "warnning_006",
                                                            "warnning_007",
                                                            "warnning_008",
                                                            "warnning_009",
                                                            "warnning_010",
                                                            "warnning_011",
                                                            "warnning_012"};

    public static string[] PostersFrame = new string[]{
                                                       "begnning01",
                                                       "begnning02",
                                                       "begnning03",
                                                       "begnning04",
                                                       "begnning05",
                                                        "begnning06",
                                                    "begnning07",
                                                    "begnning08",
                                                    "begnning09",
                                                    "begnning10",};

    public static float[] PostersFrameGapTime = new float[]{
                                                       4,
                                                       4,
                                                       4,
                                                       4,
                                                       4,
                                                        3,
                                                    4,
                                                    5,
                                                    4,
                                                    4,};
}
