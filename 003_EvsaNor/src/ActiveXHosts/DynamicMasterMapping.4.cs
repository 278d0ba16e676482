namespace ActiveXHosts
{
    internal partial class DynamicMasterMapping
    {
    }
}
