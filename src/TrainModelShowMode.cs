/// <summary>
/// Three model show modes: Normal 0, the default, Add 1, Drop 2.
/// </summary>
public enum TrainModelShowMode
{
    Normal, Add, Drop
}
