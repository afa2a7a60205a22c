/// <summary>
/// Progress for one achievement type: points, claimed reward level and pending-tip flag.
/// </summary>
public class AchievementPoint
{
    public EAchievementType mType;
    public int mPoint;               //获得积分的时候
    public int mReceiveLevel;
    public bool mIsNeedTip;

    public AchievementPoint()
    {
       
    }
}
