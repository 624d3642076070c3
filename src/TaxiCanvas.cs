/*
 * Drives the taxi job prompt. The accept and reject buttons forward to TaxiManagement and hide the
 * prompt, while the object tagged taxiui shows the fare and, once a passenger is taken, charges
 * the player repeatedly.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TaxiCanvas : MonoBehaviour {
    TaxiManagement taxiCenter;
    // ui components
    public Text payment, money, title, moneyminus;
    public Image yes,no,background;
    public bool ontime;

    private void Awake()
    {
        taxiCenter = GameObject.FindGameObjectWithTag("taxicenter").GetComponent<TaxiManagement>();
    }
    // Update is called once per frame
    void Update()
    {
        // ontime makes the repeating charge start only once. StopMoneyDrop cancels it but leaves
        // ontime true, so Update does not restart it.
        if(this.gameObject.tag == "taxiui" && taxiCenter.passengertaken&& !ontime)
        {
            // Every 5 seconds, starting 5 seconds from now, a 10 deduction is shown and then
            // applied one second later.
            InvokeRepeating("moneyDropFunction", 5.0f, 5.0f);
            ontime = true;
        }
    }
    // accept a job
    public void AcceptJob()
    {
        yes.color = Color.white;
        money.enabled = true;
        hideTaxiCanvas();
        taxiCenter.startJob();
    }

    /// <summary>
    /// The down handlers grey a button while it is pressed, and the click handlers restore it to
    /// white.
    /// </summary>
    public void AcceptJobDown()
    {
        yes.color = Color.grey;
    }
    // reject a job
    public void RejectJob()
    {
        no.color = Color.white;
        hideTaxiCanvas();
        taxiCenter.JobIsRejected();
    }

    public void RejectJobDown()
    {
        no.color = Color.grey;
    }
    // sets canvas componenets to show
    public void setPayment(int amount)
    {
        if (this.gameObject.tag == "taxiui")
        {
            payment.text = "Payment: " + amount + "$";
            money.text = amount + " $";
        }
        


    }
    //show canvas
    public void showTaxiCanvas()
    {
        background.enabled = true;
        yes.enabled = true;
        no.enabled = true;
        payment.enabled = true;
        title.enabled = true;

    }
    //hide canvas
    public void hideTaxiCanvas()
    {
        background.enabled = false;
        yes.enabled = false;
        no.enabled = false;
        payment.enabled = false;
        title.enabled = false;
    }
    // stops dropping money
    public void StopMoneyDrop()
    {
        CancelInvoke("moneyDropFunction");
    }

    private void moneyDropFunction()
    {
        StartCoroutine(moneyDrop(1, 10));
    }
    // drops money of player
    private IEnumerator moneyDrop(float time, int moneydown)
    {
        moneyminus.enabled = true;
        yield return new WaitForSeconds(time);
        moneyminus.enabled = false;
        // Subtracts from the TaxiManagement balance and then refreshes the money label.
        taxiCenter.money -= moneydown;
       money.text = taxiCenter.money + " $";
    }
}
