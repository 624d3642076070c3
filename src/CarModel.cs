/*
 * Plain holder that pairs a car prefab with its selection sprite and an unlocked flag. The
 * constructor or setters fill it, and getters read it back. ChangeCarControlScreen builds one per
 * car resource.
 */
using UnityEngine;

public class CarModel {

    private bool unlocked;
    GameObject car;
    Sprite carimg;
    /// <summary>
    /// References are stored as given, including null from a failed Resources.Load.
    /// </summary>
    public CarModel(GameObject cars,Sprite carimgs,bool isUnlocked) {

        car = cars;
        carimg = carimgs;
        unlocked = isUnlocked;
    }

    public void setCar(GameObject carX)
    {
        car = carX;
    }
    public void setCarSprite(Sprite carI)
    {
        carimg = carI;
    }

    public void setIsUnlocked(bool unlock)
    {
        unlocked = unlock;
    }

    public GameObject getCar()
    {
        return car;
    }

    public Sprite getSpriteCar()
    {
        return carimg;
    }

    public bool getIsUnlocked()
    {
        return unlocked;
    }


}
