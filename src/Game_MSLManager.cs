/*
 * Drives a six-wheeled vehicle built from Unity hinge joints by turning per-frame input into a
 * reference steer angle and a drive velocity, then writing both into the joints. Awake collects
 * the wheel joints, keys them by a two-letter suffix and measures the body geometry. The steerRef
 * setter turns one reference angle into steer limits for each corner wheel around a shared turning
 * circle, and into a speed ratio for each wheel. The velocity setter applies those ratios to the
 * motor target velocities and picks which axles drive. The steerChanged flag makes the next
 * velocity write reapply the motors after any steer change, even when the velocity itself stays
 * the same.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Game_MSLManager : MonoBehaviour{

   /// <summary>
   /// Pairs a wheel's drive joint with the hinge on its parent, which is kept only when the
   /// parent's name contains "SteerJoint"; otherwise steer stays null.
   /// </summary>
   [Serializable]
   class Wheel
   {
       public HingeJoint motor;
       public HingeJoint steer;
       public Wheel(HingeJoint _motor)
       {
           motor = _motor;
           if (motor.transform.parent.name.Contains("SteerJoint"))
           {
               steer = motor.transform.parent.GetComponent<HingeJoint>();
           }
       }

   }
   List<Wheel> wheels;
   /// <summary>
   /// Maps each wheel's two-letter name suffix (such as "FL" or "MR") to its index in wheels. The
   /// code looks up FL, FR, ML, MR, RL and RR.
   /// </summary>
   Dictionary<string, int> wheelDic;


   private void Awake()
   {
       wheels = new List<Wheel>();
       wheelDic = new Dictionary<string, int>();
       int ind = 0;

       //Find all hingeJoints for wheels. Add the steer component to it if the wheel has it.
       foreach (var item in FindObjectsOfType<HingeJoint>())
       {
           
           if (item.name.Contains("Wheel") )
           {                      
              wheels.Add(new Wheel(item));
              // The key is the last two characters of the joint name. A repeated suffix makes
              // Dictionary.Add throw.
              wheelDic.Add(item.name.Substring(item.name.Length-2) , ind );
              ind++;
           }
       }


       
       // Both calls need wheels and wheelDic to be filled first, because the rotate setup reads
       // the FL, RL, ML and MR joints.
       Awake_ForRotate();
       Awake_ForMove();
   }




   #region Inputs
   Game_InputManager_MSL input;
   #endregion
   [HideInInspector]
   public ControlMode controlMode;
   public enum ControlMode
   {
       Moving,Rotating
   }

   private void Start()
   {
       input = Game_InputManager_MSL.instance;

       // If the input singleton is missing, the component disables itself, so Update never runs
       // against a null input.
       if (!input)
       {
           Debug.LogError("No Input Manager");
           enabled = false;
       }



   }

   private void Update()
   {
       Update_ControlMode();
       ApplyControl();
   }

   void Update_ControlMode()
   {
        if (input.ChangeMode.value)
        {
           
           // Adding 1 modulo 2 toggles between the two enum values: Moving becomes Rotating and
           // Rotating becomes Moving.
           controlMode = (ControlMode)(((int)controlMode + 1) % 2);

       }
   }

   void ApplyControl()
   {
       Move();
       Rotate();
   }


   #region Rotate
   Transform MSL, refTrans;

   void Awake_ForRotate()
   {


      
       MSL = GameObject.Find("Veh_MSL_DriveSim").transform;
       // refTrans sits on the centre line (x = 0) at the front-left wheel's local y and z. It
       // marks the front axle point that the steer angle turns around.
       refTrans = new GameObject("refTrans").transform;
       refTrans.SetParent(MSL);
       Vector3 pos = MSL.InverseTransformPoint(wheels[wheelDic["FL"]].motor.transform.position);
       refTrans.localPosition = new Vector3(0, pos.y, pos.z);
       refTrans.localRotation = Quaternion.identity;
       refTrans.localScale = Vector3.one;

       //Check values for later calculations. 
       dis_WheelToCenterLine = -pos.x;


      



       // The front-to-rear wheelbase along the body's local y axis, measured from FL to RL.
       dis_WheelFrontRear =  MSL.InverseTransformPoint(wheels[wheelDic["RL"]].motor.transform.position).y - MSL.InverseTransformPoint(wheels[wheelDic["FL"]].motor.transform.position).y;
       UpdateInfoForRotate();
       // The limit is the angle whose tangent is the front-axle-to-middle distance over 2.
       steerAngleLimit = Mathf.Atan2(MiddleWheelCenter.y - refTrans.localPosition.y, 2) * Mathf.Rad2Deg;





   }

   void Rotate()
   {

       //Update draw info of reference
       UpdateInfoForRotate();
       if (input.RotateLeft.value)
       {
           steerRef -= steerSpeed * Time.deltaTime;

       }
       else if (input.RotateRight.value)
       {

           steerRef += steerSpeed * Time.deltaTime;

       }
       else RotateStop();

   }

   void RotateStop()
   {
       if (steerRef != 0)
       {
           steerRef += steerSpeed * Time.deltaTime * (steerRef > 0 ? -1 : 1);

           // Snapping to zero below 1 degree stops oscillation around zero. For example, with
           // steerSpeed 45 and a frame time of 0.02, 0.5 steps to -0.4 and is then set to 0.
           if (Mathf.Abs(steerRef) < 1)
               steerRef = 0;
       }
   }

   /// <summary>
   /// Recomputes the middle-axle centre and the axle distances in MSL local space, then places the
   /// turning-circle centre on the middle axle line at x = d / tan(steerRef). At steerRef 0 that x
   /// is infinite, which Set_RatioByRotation treats as driving straight.
   /// </summary>
   void UpdateInfoForRotate()
   {
       MiddleWheelCenter = (wheels[wheelDic["MR"]].motor.transform.position + wheels[wheelDic["ML"]].motor.transform.position) * .5f;
       MiddleWheelCenter = MSL.InverseTransformPoint(MiddleWheelCenter);

       Debug.DrawLine(MSL.TransformPoint(MiddleWheelCenter) + 2f * MSL.right, MSL.TransformPoint(MiddleWheelCenter) - 2f * MSL.right, Color.green);



       dis_MiddleLineToFront = MiddleWheelCenter.y - refTrans.localPosition.y;
       dis_MiddleLineToRear = dis_WheelFrontRear - dis_MiddleLineToFront;

       Debug.DrawLine(refTrans.position, refTrans.position + MSL.up * dis_MiddleLineToFront, Color.blue);
       Debug.DrawLine(MSL.TransformPoint(refTrans.localPosition), MSL.TransformPoint(new Vector3(2f, MiddleWheelCenter.y, MiddleWheelCenter.z)), Color.red);
       Debug.DrawLine(MSL.TransformPoint(refTrans.localPosition), MSL.TransformPoint(new Vector3(-2f, MiddleWheelCenter.y, MiddleWheelCenter.z)), Color.red);
       Debug.DrawLine(refTrans.position - refTrans.right * 3f, refTrans.position + refTrans.right * 3f, Color.white);


       localCircleCenter = new Vector3(dis_MiddleLineToFront / Mathf.Tan(steerRef * Mathf.Deg2Rad), MiddleWheelCenter.y, refTrans.localPosition.z);
       Debug.DrawRay(MSL.TransformPoint(localCircleCenter), MSL.forward, Color.white);
   }



   //Helper parameter to use in CalculatingAngle
   float dis_WheelToCenterLine, dis_WheelFrontRear;
   Vector3 MiddleWheelCenter,localCircleCenter;
   float dis_MiddleLineToFront, dis_MiddleLineToRear;
   //Caclulating angle dependent on targetValue 

   float Calculate_Angle(string wheelName, float value)
   {
       bool isLeft = wheelName[1] == 'L';
       bool isFront = wheelName[0] == 'F';

       float dis_MiddleLine = isFront ? dis_MiddleLineToFront : dis_MiddleLineToRear;
       // The tan(90 + value) term equals minus the circle centre's x, and the signed lateral
       // offset shifts that to the wheel's own x. The result is negated for rear wheels. Example:
       // with d = 1, w = 1, value = 45 and FL, atan2(-2, 1) = -63.43, and the final result is
       // 26.57, which is the angle toward a centre 2 units to the side and 1 unit ahead.
       float angle = (Mathf.Atan2(dis_MiddleLine * Mathf.Tan((90f + value) * Mathf.Deg2Rad) + dis_WheelToCenterLine * (isLeft ? -1 : 1), dis_MiddleLine) * Mathf.Rad2Deg - 90f) * (isFront? 1:-1)+ 90f ;



       // Wraps the angle into the range -90 to 90.
       return Mathf.Repeat(angle,180)-90f;
   }

   /*
   *  Calculating every angle with the help of the x-value distance of the wheel to the centerline
   *  Make sure the object attached to the wheel has the same x-value as the wheels motor else the calculation might be wrong
   */



   [SerializeField]
   [Range(-30.7077f, 30.7077f)]
   float _steerRef;
   float steerAngleLimit;
   [Range(10f, 50f)]
   public float steerSpeed = 45f;
   float steerRef
   {
       get
       {
           return _steerRef;
       }
       set
       {
           // Clamps to plus or minus steerAngleLimit, which stays 0 until Awake_ForRotate sets it.
           // FL, FR, RL and RR must all have steer joints.
           value = Mathf.Clamp(value, -steerAngleLimit, steerAngleLimit);
           if (value != _steerRef)
           {
               // Makes the next velocity write reapply the motor speeds with the new ratios.
               steerChanged = true;
               SetSteerLimits(wheels[wheelDic["FL"]].steer, Calculate_Angle("FL", value));
               SetSteerLimits(wheels[wheelDic["FR"]].steer, Calculate_Angle("FR", value));

               SetSteerLimits(wheels[wheelDic["RL"]].steer, Calculate_Angle("RL", value));
               SetSteerLimits(wheels[wheelDic["RR"]].steer, Calculate_Angle("RR", value));

               // The order matters: the value is stored before the turning circle is recomputed,
               // and the ratios are computed last from that new circle.
               _steerRef = value;
               UpdateInfoForRotate();
               Set_RatioByRotation();


               refTrans.localRotation = Quaternion.Euler(0, 0, value);



           }
       }

   }
   #endregion


   /// <summary>
   /// Holds six entries, one for each wheel in the order of the wheels list. Each entry starts at
   /// 1, meaning full speed.
   /// </summary>
   List<float> ratioByRotation;
   void Awake_ForMove()
   {
       ratioByRotation = new List<float>();
       for (int i = 0; i < 6; i++)
       {
           ratioByRotation.Add(1);
       }
   }

   void Set_RatioByRotation()
   {
        int i = 0;
        wheels.ForEach((Wheel wheel) => {
            Vector3 pos = MSL.InverseTransformPoint(wheel.motor.transform.position);
            // A centre within 100 units counts as a turn. Each wheel's ratio is its distance to
            // the centre divided by the centre's |x|, so outer wheels spin faster. For example, a
            // centre at x = 4 and a wheel at x = -1 on the middle axle give 5 / 4 = 1.25.
            if (localCircleCenter.x < 100 && localCircleCenter.x > -100)
                ratioByRotation[i++] = Vector2.Distance(new Vector2(pos.x, pos.y), new Vector2(localCircleCenter.x, MiddleWheelCenter.y)) / Mathf.Abs(localCircleCenter.x);
            else
                ratioByRotation[i++] = 1;
        });    
    
       
   }

   #region Move
   //Velocity for the wheel motors. When it is first positiv and then negativ velocity at the same time the car produces a dashing behaviour.
   JointMotor tempMotor;
   [SerializeField]
   [Range(-250, 250)]
   float _velocity;
   float tempVelocity;
   //pref
   [Range(10, 150f)]
   public float accelarateSpeed = 50f;
   float maxVelocity;
   public float speedFast = 80f, speedSlow = 40f;
   float velocity
   {
       get { return _velocity; }
       set
       {
           value = Mathf.Clamp(value, -maxVelocity, maxVelocity);
           // Reapplies the motors when the value changes or a steer change is pending.
           if (value != _velocity || steerChanged)
           {
               // When driving starts forward, the front and middle motors drive and the rear
               // motors are released.
               if (value > 0 && _velocity <= 0)
               {
                   Debug.Log("FORWARD");
                   wheels[wheelDic["RL"]].motor.useMotor = false;
                   wheels[wheelDic["RR"]].motor.useMotor = false;


                   wheels[wheelDic["FL"]].motor.useMotor = true;
                   wheels[wheelDic["FR"]].motor.useMotor = true;

                   wheels[wheelDic["ML"]].motor.useMotor = true;
                   wheels[wheelDic["MR"]].motor.useMotor = true;
               }

               // When driving starts backward, only the rear motors drive.
               if (value < 0 && _velocity >= 0)
               {
                   Debug.Log("BACKWARD");
                   wheels[wheelDic["RL"]].motor.useMotor = true;
                   wheels[wheelDic["RR"]].motor.useMotor = true;

                   wheels[wheelDic["FL"]].motor.useMotor = false;
                   wheels[wheelDic["FR"]].motor.useMotor = false;

                   wheels[wheelDic["ML"]].motor.useMotor = false;
                   wheels[wheelDic["MR"]].motor.useMotor = false;
               }

               // At a stop, every motor is enabled so the target of 0 holds the wheels.
               if (value == 0 && _velocity != 0)
               {
                   Debug.Log("ZERO");
                   wheels.ForEach((obj) => { obj.motor.useMotor = true; });
               }


               // IndexOf matches each wheel to its ratio entry.
               wheels.ForEach((obj) => { SetMotor(obj.motor, value * ratioByRotation[wheels.IndexOf(obj)]); });

               _velocity = value;
               steerChanged = false;
           }

       }

   }



       void Move()
       {
           if (input.MoveForward.value)
           {
               velocity += accelarateSpeed * Time.deltaTime;

           }
           else if (input.MoveBackward.value)
           {

               velocity -= accelarateSpeed * Time.deltaTime;

           }
           else MoveStop();


           if (input.SpeedUp.value)
           {
               if (maxVelocity != speedFast)
                   maxVelocity = speedFast;
           }
           else if (maxVelocity > speedSlow)
           {
               // Lerping toward speedSlow minus 10 lets the value actually cross speedSlow, and
               // the next branch then snaps it to exactly speedSlow.
               maxVelocity = Mathf.Lerp(maxVelocity, speedSlow - 10, Time.deltaTime * 3f);
           }
           else if (maxVelocity < speedSlow)
           {
               maxVelocity = speedSlow;
           }          

           


       }

       /// <summary>
       /// Decays toward zero by the acceleration rate and snaps to zero below 1, the same way
       /// RotateStop does.
       /// </summary>
       void MoveStop()
       {

           if (velocity != 0)
           {

               velocity += accelarateSpeed * Time.deltaTime * (velocity > 0 ? -1 : 1);
               if (Mathf.Abs(velocity) < 1)
                   velocity = 0;
           }

       }

       void SetMotor(HingeJoint joint, float targetVelocity)
       {
           // JointMotor is a struct returned by value, so it is copied, changed and assigned back.
           tempMotor = joint.motor;
           tempMotor.targetVelocity = targetVelocity;
           joint.motor = tempMotor;
       }

   #endregion

   JointLimits tempSteerLimits;
   bool steerChanged;
   public float errorRange = .1f;
   /// <summary>
   /// Pins the steer hinge into a narrow band around the target angle. For example, a target of
   /// 26.57 with errorRange 0.1 gives limits of 26.47 to 26.67.
   /// </summary>
   void SetSteerLimits(HingeJoint joint, float targetLimits)
   {
       tempSteerLimits = joint.limits;
       tempSteerLimits.max = targetLimits + errorRange;
       tempSteerLimits.min = targetLimits - errorRange;
       joint.limits = tempSteerLimits;
   }
}
