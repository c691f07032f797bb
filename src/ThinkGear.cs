using UnityEngine;

/// <summary>
/// 脑电模块的SDK
/// </summary>
public class ThinkGear {
}
