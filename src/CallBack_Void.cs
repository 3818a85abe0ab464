/// <summary>
/// Callback shapes: no arguments, one bool, or a bool and two ints.
/// </summary>
public delegate void CallBack_Void();
public delegate void CallBack_Void_B(bool result);
public delegate void CallBack_Void_BII(bool ok, int chargeId, int num);
