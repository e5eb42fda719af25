namespace Fendetec.Global.TemplateParser.Modificators
{
    /// <summary>
    /// A modifier written after a template variable, as in {inst.name:UPPER} or
    /// {inst.name:DEFAULT(none)}. xmlmodelparser finds it by its upper-case class name.
    /// </summary>
    public abstract class Modificator
    {
        public abstract void Apply(ref string Value, params string[] Parameters);
    }

    public class UPPER : Modificator
    {
        public override void Apply(ref string Value, params string[] Parameters) { Value = Value.ToUpper(); }
    }

    /// <summary>
    /// DEFAULT(text) gives text when the value is empty.
    /// </summary>
    public class DEFAULT : Modificator
    {
        public override void Apply(ref string Value, params string[] Parameters) { if (Value == "" && Parameters.Length > 0) Value = Parameters[0]; }
    }
}
