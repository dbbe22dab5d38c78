using System.Xml.Serialization;

namespace RenneBex.Modules.Dashboard
{
    /// <summary>
    /// Type of field
    /// </summary>
    public enum OlapFieldType { Column, Filter, Row, Value };

}
