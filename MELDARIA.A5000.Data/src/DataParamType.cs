using System;

namespace MELDARIA.A5000.Data
{
    /// <summary>
    /// ステータスレコードの1項目（名前、キー項目か否か、電文上の型）
    /// </summary>
    public class DataParamType
    {
        /// <summary>
        /// All three values are fixed at construction, since the setters are private.
        /// </summary>
        public DataParamType(string name, bool isKeyParam, TypeCode typeCode)
        {
            this.Name = name;
            this.IsKeyParam = isKeyParam;
            this.TypeCode = typeCode;
        }

        public string Name { get; private set; }

        public bool IsKeyParam { get; private set; }

        public TypeCode TypeCode { get; private set; }
    }
}
