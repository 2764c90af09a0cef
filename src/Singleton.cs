/*
 * Provides three generic singleton bases. TSingleton creates its instance on first access.
 * TSingletonX has an instance only between CreateSingleton and DestroySingleton. TSingletonM
 * stores whatever instance a MonoBehaviour assigns, as EffectPlayDeposit does in Awake.
 */
using UnityEngine;

	/// <summary>
	/// 不继承Mono的单例类
	/// </summary>
	public class TSingleton<T> where T : class, new()
	{
		static T ms_instance = null;
		public static T Instance
		{
			get
			{
				if (ms_instance == null)
				{
					// The instance is built on first access through the type's parameterless
					// constructor.
					ms_instance = new T();
				}
				return ms_instance;
			}
		}
	}
	 
	/// <summary>
	/// 手动创建和删除的单例
	/// </summary>
	public class TSingletonX<T> where T : class, new()
	{
		static T ms_instace = null;
		//创建单例
		public static void CreateSingleton()
		{
			if (null == ms_instace)
			{
				ms_instace = new T();
			}
		}
		/// <summary>
		/// 销毁
		/// </summary>
		public static void DestroySingleton()
		{
			if (ms_instace != null)
			{
				ms_instace = null;
			}
		}
		public static T Intance
		{
			get
			{
				// Returns null before CreateSingleton is called and after DestroySingleton.
				return ms_instace;
			}
		}
	}
	 
	/// <summary>
	/// 继承Mono的单例模式
	/// </summary>
	public class TSingletonM<T> : MonoBehaviour where T : class, new()
	{
		private static T ms_instance = null;
		public static T Instance
		{
			get
			{
				return ms_instance;
			}
			set{
				// Nothing sets this automatically; the subclass must assign itself, or Instance
				// stays null.
				ms_instance = value;
			}
		}
	}
