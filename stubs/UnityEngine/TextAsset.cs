// Stand-in for Unity's TextAsset: a text file under Resources/ (Resources.Load(path, typeof(TextAsset))).
namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}
}
