using UnityEngine;

/// <summary>
/// Base of the managers: Instance is the one object carrying T in the scene, or a new object named
/// after T made on first use.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T	s_instance;
	// 实例被销毁的那一帧
	private static int	s_iDestroyedFrame = -1;

	public static T Instance
	{
		get
		{
			if (s_instance == null)
			{
				// Unity destroys every object at once when it quits: OnDestroy handlers that run in
				// the frame the instance went get null, not a new object left behind. Asked in
				// another frame (a new scene), a new instance is made.
				if (Time.frameCount == s_iDestroyedFrame)
					return null;
				s_iDestroyedFrame = -1;

				s_instance = FindObjectOfType<T>();
				if (s_instance == null)
				{
					s_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return s_instance;
		}
	}

	public virtual void OnDestroy()
	{
		if (ReferenceEquals(this, s_instance))
		{
			s_iDestroyedFrame = Time.frameCount;
		}
	}
}
