/*
 * Contract for validation messages looked up by property name.
 */
namespace MELDARIA.A5000.Network.Common
{
    /// <summary>
    /// 入力検証情報(属性による検証に加えて独自検証を持つ)
    /// </summary>
    public interface IValidationInfo
    {
        string this[string name] { get; }

        string OnValidate(string propertyName);
    }
}
