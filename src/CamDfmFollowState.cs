// 缠斗跟随: 临时相机停在缠斗机位
public class CamDfmFollowState : CamState<CamDfmFollowState>
{
	/// <summary>
	/// A rate of 1 snaps the temp camera to the DFM view every frame.
	/// </summary>
	public override void Execute()
	{
		MoveToDfmView(1f);
	}
}
