// The running values of the current run, set by the run.
public class DynamicData
{
    public static float RunDistance;
    public static float RunScore;
    public static float RunTime;
}
