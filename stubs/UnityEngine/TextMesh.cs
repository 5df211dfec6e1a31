// Stand-in for UnityEngine.TextMesh: the text it would show.
namespace UnityEngine {
    public class TextMesh : Component {
        public string text = "";
    }
}
