/*
 * Turns the up/down/left/right flags into gas and steer values on each physics step. Each value
 * ramps toward 1 or -1 while its key is held and back toward zero when released. With the engine
 * off, gas is held at 0, and steering changes only when the stored control type is 1.
 */
using UnityEngine;

public class InputCar : MonoBehaviour {
    public float gas;
    public float steer;
    public float speed = 0.35f;
    public bool onOffengine;
    public bool up;
    public bool down;
    public bool left;
    public bool right;
    /// <summary>
    /// Control type read from Database in Awake; any value other than 1 leaves steer untouched by
    /// FixedUpdate.
    /// </summary>
    private byte typeDrive = 1;
    
    private Database checkTypeControl;
    void Awake () {
        checkTypeControl = GameObject.FindGameObjectWithTag("database").GetComponent<Database>();
        typeDrive = (byte)checkTypeControl.getControl();
    }
    void FixedUpdate () {
        engineStatus(onOffengine);
        steering();
    }

    public void engineStatus (bool engine) {
        if (engine) {
            if (up) {
                onGasForward();
            }
            else if (down) {
                onGasBackward();
            }
            else{
                neutralGas();
            }
        }
        else{
            gas = 0f;
        }
    }
    public void steering () {
        if (typeDrive == 1) {
            if (left) {
                onSteerLeft();
            }
            else if (right) {
                onSteerRight();
            }
            else{
                neutralSteer();
            }
        }
    }

    /// <summary>
    /// Each call adds the frame time plus speed. With speed 0.35 and a 0.02 s frame, gas goes 0,
    /// 0.37, 0.74, 1.11, and is then rounded to 1 on the next call. A negative gas is first reset
    /// to 0.
    /// </summary>
    public void onGasForward() {
        if (gas < 0){
            gas = 0f;
        }
        else if (gas < 1){
            gas = gas + Time.deltaTime + speed;
        }
        else if (gas >= 1){
            gas = Mathf.Round(gas);
        }
    }

    /// <summary>
    /// Gas is moved back toward zero by the same step each frame, stopping at zero rather than
    /// passing it, and rounded once it lands within 0.05, so it stops at 0 instead of oscillating.
    /// </summary>
    public void neutralGas() {
        if (gas > 0.05){
            gas = Mathf.Max(gas - Time.deltaTime - speed, 0f);
        }
        else if (gas >= -1 && gas < 0){
            gas = Mathf.Min(gas + Time.deltaTime + speed, 0f);
        }
        else if (gas <= 0.05){
            gas = Mathf.Round(gas);
        }
    }

    /// <summary>
    /// Mirror of onGasForward: a positive gas is first reset to 0, then gas drops by frame time
    /// plus speed until it passes -1, and is rounded once it is at or below -0.95.
    /// </summary>
    public void onGasBackward() {
        if (gas > 0){
            gas = 0f;
        }
        else if (gas > -1 ){
            gas = gas - Time.deltaTime - speed;
        }
        else if (gas > 0){
            gas = 0f;
        }
        else if (gas <= -0.95){
            gas = Mathf.Round(gas);
        }
    }

    public void onSteerRight() {
        if (steer < 0){
            steer = 0f;
        }
        else if (steer < 1){
            steer = steer + Time.fixedDeltaTime + speed;
        }
        else if (steer >= 1){
            steer = Mathf.Round(steer);
        }
    }
    public void neutralSteer() {
        if (steer > 0.05){
            steer = Mathf.Max(steer - Time.fixedDeltaTime - speed, 0f);
        }
        else if (steer >= -1 && steer < -0.01f){
            steer = Mathf.Min(steer + Time.fixedDeltaTime + speed, 0f);
        }
        else if (steer <= 0.05){
            // Values near zero settle at -0.001 rather than exactly 0, and stay there on later
            // calls.
            steer = -0.001f;
        }
    }

    public void onSteerLeft() {
        if (steer > 0){
            steer = 0f;
        }
        else if (steer > -1 ){
            steer = steer - Time.deltaTime - speed;
        }
        else if (steer <= -0.95){
            steer = Mathf.Round(steer);
        }
    }
}
