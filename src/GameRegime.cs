/// <summary>
/// Race regimes: free ride, and time and rival races in summer and in winter.
/// </summary>
public enum GameRegime
{
    Free,
    Time,
    Rivals,
    TimeWinter,
    RivalsWinter
}
