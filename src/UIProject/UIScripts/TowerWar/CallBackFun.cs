/// <summary>
/// Callback that takes one untyped argument and returns nothing.
/// </summary>
public delegate void CallBackFun(object param);
