using System.Collections.Generic;

//---------------------------------------------------------------------------------
/// <summary>
/// A reference-counted resource. It starts with one reference; the Release that drops the last
/// one calls OnRelease, which takes it out of F3ResManager's cache.
/// </summary>
public class F3ResObj
{
	int m_RefCount = 1;
	internal string m_ResName;
	internal eF3ResKind m_ResKind;

	public void Retain()
	{
		++m_RefCount;
	}

	public void Release()
	{
		if (--m_RefCount == 0) {
			OnRelease();
		}
	}

	public virtual void OnRelease()
	{
		F3ResManager.Remove(this);
	}
}

//---------------------------------------------------------------------------------
/// <summary>
/// The cache of loaded resources by name and kind. Find does not retain; the caller does.
/// </summary>
public static class F3ResManager
{
	static Dictionary<KeyValuePair<eF3ResKind, string>, F3ResObj> s_Resources = new Dictionary<KeyValuePair<eF3ResKind, string>, F3ResObj>();

	public static F3ResObj Find(string name, eF3ResKind kind)
	{
		F3ResObj obj;
		s_Resources.TryGetValue(new KeyValuePair<eF3ResKind, string>(kind, name), out obj);
		return obj;
	}

	public static bool Insert(F3ResObj obj, string name, eF3ResKind kind)
	{
		if (obj == null || name == null || Find(name, kind) != null) {
			return false;
		}
		s_Resources.Add(new KeyValuePair<eF3ResKind, string>(kind, name), obj);
		obj.m_ResName = name;
		obj.m_ResKind = kind;
		return true;
	}

	internal static void Remove(F3ResObj obj)
	{
		if (obj.m_ResName != null && Find(obj.m_ResName, obj.m_ResKind) == obj) {
			s_Resources.Remove(new KeyValuePair<eF3ResKind, string>(obj.m_ResKind, obj.m_ResName));
		}
		obj.m_ResName = null;
	}
}
