namespace Melvovan.Models.Common
{
    /// <summary>
    /// Values 0 and 1 are exchanged as numbers.
    /// </summary>
    public enum NativeManagerFlags
    {
        NativeManager, // 0 - Native Manager
        ActingManager, // 1 - Acting Manager
        Indirect
    }
}
