/*
 * Defines the change-callback signature and the operating modes used in configuration strings.
 */
namespace BelneVel.WNS_ConsistencyScheduler
{
    public delegate void SetInfoEventDelegate(string newValue);
    
    public enum OpModes { T1 = 0, T2 = 1, AUT = 2, EX = 3, INVALID = 4 }
}
