// Stand-in for NodeCanvas.Framework BBParameter and BBParameter<T> (written from the game's calls).
namespace NodeCanvas.Framework
{
    /// <summary>A task parameter: a literal value, or, when name is set, the blackboard variable of that name.</summary>
    public abstract class BBParameter
    {
        public string name;
        public IBlackboard bb;

        public bool useBlackboard
        {
            get { return !string.IsNullOrEmpty(name); }
        }

        public abstract object objectValue { get; set; }
    }

    /// <summary>A parameter of type T; a T converts to a literal parameter.</summary>
    public class BBParameter<T> : BBParameter
    {
        private T _value;

        public BBParameter()
        {
        }

        public BBParameter(T value)
        {
            _value = value;
        }

        public T value
        {
            get { return useBlackboard ? bb.GetValue<T>(name) : _value; }
            set
            {
                if (useBlackboard)
                {
                    bb.SetValue(name, value);
                }
                else
                {
                    _value = value;
                }
            }
        }

        public override object objectValue
        {
            get { return value; }
            set { this.value = (T)value; }
        }

        public static implicit operator BBParameter<T>(T value)
        {
            return new BBParameter<T>(value);
        }
    }
}
