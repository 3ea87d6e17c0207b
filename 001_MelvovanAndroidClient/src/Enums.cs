namespace Melvovan.AndroidClient
{
    /// <summary>
    /// Picks how MelvovanApp shows a message.
    /// </summary>
    public enum AlertDisplayMode { Dialog = 0, SnackBar = 1, Toast = 2 }

    /// <summary>
    /// None marks no icon at all.
    /// </summary>
    public enum IconPositionConstants { Start = 0, Top = 1, End = 2, Bottom = 3, None = 4 }
}
