/// <summary>
/// 资源加载完成的回调
/// </summary>
public delegate void OnResouceLoaded(ResourceState state, object userData);
