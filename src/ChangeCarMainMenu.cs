/*
 * Builds the list of selectable cars. Awake fixes the car count at 16 and copies it onto the
 * ChangeCarMainMenu found on the object tagged "selectcar". Start then sizes three arrays from
 * that shared count, fills matching prefab and sprite resource paths by index, and loads each pair
 * into a CarModel. Awake must run before Start, because the arrays depend on the reference Awake
 * sets.
 */
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 0168 // variable declared but not used.
#pragma warning disable 0219 // variable assigned but not used.
#pragma warning disable 0414 // private field assigned but not used.
#pragma warning disable 1692

public class ChangeCarMainMenu : MonoBehaviour {

	public CarModel[] cars;
	/// <summary>
	/// Points at the component on the "selectcar" object, which may be this same one; its
	/// numberOfCars sets every array length.
	/// </summary>
	ChangeCarMainMenu maintainNumberOfCars;

	/// <summary>
	/// Resources paths paired with imagefolder by index, so entry i of each describes the same car.
	/// </summary>
	private string[] carfolder;
	private string[] imagefolder;
	public int numberOfCars;


	void Awake()
	{
		numberOfCars = 16;
		maintainNumberOfCars = GameObject.FindGameObjectWithTag("selectcar").GetComponent<ChangeCarMainMenu>();
		maintainNumberOfCars.numberOfCars = numberOfCars;
	}

	// Use this for initialization
	void Start () {
	    referenceCarFolder ();
	}

	void referenceCarFolder()
	{
		// Sized from the shared count rather than the local field; the sixteen fixed entries below
		// fill indices 0 to 15.
		cars = new CarModel[maintainNumberOfCars.numberOfCars];
		carfolder = new string[maintainNumberOfCars.numberOfCars];
		imagefolder = new string[maintainNumberOfCars.numberOfCars];

		carfolder[0] = "Cars/Taxi/TaxiCar";
		imagefolder[0] = "SelectCar/taxipng";

		carfolder[1] = "Cars/VW Polo/VWPolo";
		imagefolder[1] = "SelectCar/polopng";

		carfolder[2] = "Cars/AudiA4/AudiA4";
		imagefolder[2] = "SelectCar/audi2010png";

		carfolder[3] = "Cars/AudiA42013/AudiA42016";
		imagefolder[3] = "SelectCar/audi2015png";

		carfolder[4] = "Cars/BMW M5/BMWM5";
		imagefolder[4] = "SelectCar/bmwm5png";

		carfolder[5] = "Cars/Bugatti/BugattiVeyron";
		imagefolder[5] = "SelectCar/buggatipng";

		carfolder[6] = "Cars/Golf6/Golf6";
		imagefolder[6] = "SelectCar/golf6png";

		carfolder[7] = "Cars/MercedesGTAMG/MercedesGT";
		imagefolder[7] = "SelectCar/mercedesamgpng";

		carfolder[8] = "Cars/Jaugar F Type/Jaguar F Type";
		imagefolder[8] = "SelectCar/jaguarpng";

		carfolder[9] = "Cars/Mercedes E class Coupe/Mercedes Coupe E Class";
		imagefolder[9] = "SelectCar/mercedescoupepng";

		carfolder[10] = "Cars/Ferrari 458 Italia/Ferrari 458";
		imagefolder[10] = "SelectCar/ferrariitaliapng";

		carfolder[11] = "Cars/BMW X5/BMW X5";
		imagefolder[11] = "SelectCar/bmwx5png";

		carfolder[12] = "Cars/Pegani Zonda/PeganiZonda";
		imagefolder[12] = "SelectCar/peganizondapng";

		carfolder[13] = "Cars/Mini Cooper/MiniCooper";
		imagefolder[13] = "SelectCar/minicooperpng";

		carfolder[14] = "Cars/Golf2/GolfMk2";
		imagefolder[14] = "SelectCar/golf2png";

		carfolder[15] = "Cars/F1 Car/F1";
		imagefolder[15] = "SelectCar/f1png";

		for (int i = 0; i < cars.Length; i++)
		{
			// Resources.Load returns null when no asset matches a path, so a CarModel can receive
			// a null prefab or sprite.
			cars[i] = new CarModel(Resources.Load<GameObject>(carfolder[i]),Resources.Load<Sprite>(imagefolder[i]),true);
		}
	}
}
