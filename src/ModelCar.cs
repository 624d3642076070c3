/*
 * Holds a car's order value, which indexes the car arrays, and its unlock state, where
 * CreateServer treats exactly 1 as unlocked.
 */
using UnityEngine;

public class ModelCar : MonoBehaviour
{
    private int order;
    private int unlocked;
    public ModelCar(int order,int unlocked)
    {
        this.order = order;
        this.unlocked = unlocked;
    }
    public void setOrder(int o)
    {
        order = o;
    }
    public void setUnlocked(int u)
    {
        unlocked = u;
    }
    public int getOrder()
    {
        return order;
    }
    public int getUnlocked()
    {
        return unlocked;
    }
}
