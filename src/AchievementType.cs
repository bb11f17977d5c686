/// <summary>
/// Twenty-one achievement kinds valued 0 to 20; Locomotive1 to Locomotive7 are 14 to 20.
/// </summary>
public enum AchievementType
{
    PlayingTime, EasyScore, NormalScore, HardScore, YellowWagon, RedWagon, GreenWagon, BlueWagon,
    TrainLength, TrainSpeed, BatteryBonus, SpeedDownBonus, RefreshBonus, KeyBonus, Locomotive1,
    Locomotive2, Locomotive3, Locomotive4, Locomotive5, Locomotive6, Locomotive7
}
