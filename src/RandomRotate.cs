/*
 * Spins its object each frame around one or all local axes at a speed drawn fresh every frame
 * between zero and a per-axis maximum, so the motion jitters rather than turning steadily.
 */
using UnityEngine;

class RandomRotate : MonoBehaviour
{
  public enum RotateAxis
  {
    AxisX = 0,
    AxisY = 1,
    AxisZ = 2,
    AxisAll = 3,
  };

  public float[] speedArray;

  public RotateAxis currentRotateAxis = RotateAxis.AxisY;

  /// <summary>
  /// Maxima in degrees per second; they are copied into speedArray once at Start, so later edits to
  /// these fields have no effect.
  /// </summary>
  public float rotateSpeedX_Max = 6f;			  
  public float rotateSpeedY_Max = 7f;			  
  public float rotateSpeedZ_Max = 5f;

  private Transform cacheTransform;

  private float speedX = 0f;
  private float speedY = 0f;
  private float speedZ = 0f;

  #region MONOBEHAVIOUR METHODS

  private void Awake()
  {
    cacheTransform = gameObject.transform;
  }

  private void Start()
  {
    RotateInit();
  }

  private void Update()
  {
    // 随机每帧旋转一次
    Rotate();
  }

  #endregion

  #region RANDOM ROTATE TARGET PRIVATE METHODS

  /// <summary>
  /// 初始化物体旋转速度
  /// </summary>
  private void RotateInit()
  {
    speedArray = new float[3];

    speedArray[0] = rotateSpeedX_Max;
    speedArray[1] = rotateSpeedY_Max;
    speedArray[2] = rotateSpeedZ_Max;
  }

  /// <summary>
  /// 每帧随机物体旋转一次
  /// </summary>
  private void Rotate()
  {
    // Unselected axes stay at zero, so single-axis modes turn only that axis.
    speedX = 0f;
    speedY = 0f;
    speedZ = 0f;

    switch (currentRotateAxis)
    {
          case RotateAxis.AxisX:
            speedX = Random.Range(0f, speedArray[0]);
            break;

          case RotateAxis.AxisY:
            speedY = Random.Range(0f, speedArray[1]);
            break;

          case RotateAxis.AxisZ:
            speedZ = Random.Range(0f, speedArray[2]);
            break;

          // AxisAll and any other value draw all three speeds independently.
          default:
            speedX = Random.Range(0f, speedArray[0]);
            speedY = Random.Range(0f, speedArray[1]);
            speedZ = Random.Range(0f, speedArray[2]);
            break;
    }

    // Multiplying by deltaTime makes the speeds per second regardless of frame rate.
    cacheTransform.Rotate(speedX*Time.deltaTime, speedY*Time.deltaTime, speedZ*Time.deltaTime, Space.Self);
  }

  #endregion
}
