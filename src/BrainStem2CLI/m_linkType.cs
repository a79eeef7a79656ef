namespace Jalrevan.BrainStem2CLI
{
    /// <summary>
    /// Kind of link an m_linkSpec describes; it selects the member of the spec's union that is
    /// meaningful.
    /// </summary>
    public enum m_linkType
    {
        INVALID = 0,
        USB = 1,
        TCPIP = 2,
        SERIAL = 3
    }
}
