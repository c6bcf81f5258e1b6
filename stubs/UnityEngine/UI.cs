// A stand-in for the Unity engine's UI controls: they hold the values that the player sets.
namespace UnityEngine.UI
{
    public class Dropdown : MonoBehaviour
    {
        public List<OptionData> options = new List<OptionData>();
        /// <summary>
        /// A plain field here; Unity's setter clamps to the options and invokes onValueChanged.
        /// </summary>
        public int value;

        public void ClearOptions()
        {
            options.Clear();
            value = 0;
        }

        public void AddOptions(List<OptionData> newOptions)
        {
            options.AddRange(newOptions);
        }

        public class OptionData
        {
            public string text;

            public OptionData(string text)
            {
                this.text = text;
            }
        }
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }

    public class Button : MonoBehaviour
    {
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }
}
