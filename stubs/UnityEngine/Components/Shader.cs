// Stand-in for the Unity engine (UnityEngine.Shader): a named shader, so that a Material can be made.
namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			Shader s = new Shader();
			s.name = name;
			return s;
		}
	}
}
