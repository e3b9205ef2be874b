namespace Jalrenor.DataContracts;

/// <summary>The pips buffer that applies from StartTime on business or non-business days.</summary>
public class PipsBufferPeriod
{
    public PipsBufferPeriod(bool isBusinessDay, TimeSpan startTime, int pipsBuffer)
    {
        IsBusinessDay = isBusinessDay;
        StartTime = startTime;
        PipsBuffer = pipsBuffer;
    }

    public bool IsBusinessDay { get; }
    public TimeSpan StartTime { get; }
    public int PipsBuffer { get; }
}
