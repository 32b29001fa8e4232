/*
 * Represents one draggable atom. On Start it spawns child electron objects and lone-pair dots in a
 * fixed layout chosen by its two valence counts. Every frame it moves under the cursor while
 * dragging, refreshes its ionic charge label and sets each electron's bond order. Dragging goes
 * through static fields on State so that only one element owns the drag at a time, and releasing
 * the mouse while State.isOverGarbage is set destroys the element. Bond, IonicBond and the two
 * Break methods keep a list of bonded elements, one entry per bond, plus bond counters; on
 * destruction every electron is disconnected, partner first.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Element : MonoBehaviour
{
    /// <summary>
    /// Declared but never read; bond order is capped by Electron.IncreaseBond and by the switch in
    /// UpdateElectronBondCount.
    /// </summary>
    private const int tripleBondLimit = 3;
    /// <summary>
    /// Bonded elements with one entry per bond, so an element double-bonded here appears twice;
    /// UpdateElectronBondCount walks this list every frame.
    /// </summary>
    public List<Element> elements = new List<Element>();
    public string periodicElement;
    /// <summary>
    /// Together with noninteractingValenceElectrons this selects the layout in
    /// SpawnValenceElectrons, which handles only 1 to 4.
    /// </summary>
    public int valenceElectrons;
    public int noninteractingValenceElectrons;
    public bool metal;
    public GameObject garbageCan, ionicCharge, electron, dot;
    public Electron[] electrons;
    public TextMesh myTextMesh = new TextMesh();
    /// <summary>
    /// True while this element follows the cursor; Start sets it so a freshly created element is
    /// already attached to the pointer.
    /// </summary>
    public bool drag;
    /// <summary>
    /// ionicBonds drives the charge label; both counters rise and fall with the bond methods and
    /// are not clamped at zero.
    /// </summary>
    private int ionicBonds, bonds;
    private Vector3 CameraWorldManipVector;
    /// <summary>
    /// Depth handed to ScreenToWorldPoint, so a dragged element sits 10 units in front of the main
    /// camera.
    /// </summary>
    private const float distanceInFrontOfCamera = 10f;

    void Start()
    {
        drag = true;
        myTextMesh.text = periodicElement;
        SpawnValenceElectrons();
    }

    void Update()
    {
        // Debug aid: pressing W logs this element's ionic bond count.
        if(Input.GetKeyDown(KeyCode.W))
        {
            Debug.Log(periodicElement + " ionicCharge: " + ionicBonds);
        }
        DragElement();
        ManageIonicCharge();
        UpdateElectronBondCount();
    }

    /// <summary>
    /// Unity calls this only on frames when the cursor is over this element's collider, so a
    /// release elsewhere is not seen here.
    /// </summary>
    void OnMouseOver()
    {
        if (Input.GetMouseButton(0))
        {
            // Claim the shared drag slot only when nothing else is being dragged or highlighted;
            // otherwise the current owner keeps it.
            if(!State.isSomethingBeingDragged && !State.isSomethingBeingHighlighted)
            {
                State.isSomethingBeingDragged = true;
                State.somethingBeingDragged = this;
            }
            // drag is switched on only for the slot's owner; a non-owner keeps whatever drag value
            // it already had.
            if(State.somethingBeingDragged == this)
            {
                drag = true;
            }
        }
        else
        { 
            // GetMouseButtonUp is true only on the release frame, when GetMouseButton already
            // returns false, which is why this check sits in the else branch.
            if (Input.GetMouseButtonUp(0))
            {
                // The slot is freed before Destroy because Destroy is deferred to the end of the
                // frame, after which OnDestroy disconnects the electrons.
                if(State.isOverGarbage)
                {
                    State.isSomethingBeingDragged = false;
                    State.somethingBeingDragged = null;
                    Destroy(this.gameObject);
                }
            }
            // Release the slot only if this element owns it, so hovering over a non-owner never
            // clears another element's drag.
            if (this == State.somethingBeingDragged)
            {
                State.isSomethingBeingDragged = false;
                State.somethingBeingDragged = null;
            }
            drag = false;
        }
    }

    /// <summary>
    /// Counts the bond as ionic for the charge label and records it as an ordinary bond too, so
    /// BreakIonicBond is the matching undo that lowers both counters.
    /// </summary>
    public void IonicBond(Element element)
    {
        ionicBonds++;
        Bond(element);
    }

    public void BreakIonicBond(Element element)
    {
        ionicBonds--;
        BreakBond(element);
    }

    /// <summary>
    /// If the element is already listed, each electron linked to it gets IncreaseBond before the
    /// new entry is added. For example, a second Bond(x) finds x once and raises the order of the
    /// linked electrons.
    /// </summary>
    public void Bond(Element element)
    {
        bonds++;
        if (elements.Contains(element))
        {
            foreach (Electron electron in electrons)
            {
                // Skips electrons with no live partner; GetComponentInParent finds the partner's
                // Element because spawned electrons are parented under their element.
                if (electron.connectedElectron && electron.connectedElectron.GetComponentInParent<Element>() == element)
                {
                    electron.IncreaseBond();
                }
            }
        }
        elements.Add(element);
    }

    /// <summary>
    /// List.Remove drops only the first matching entry, so each call undoes one bond of a multiple
    /// bond; for an absent element the list is unchanged but bonds still falls.
    /// </summary>
    public void BreakBond(Element element)
    {
        bonds--;
        elements.Remove(element);
    }

    /// <summary>
    /// Instantiates valenceElectrons electron prefabs around the element, parents them, stores
    /// their Electron components and tags each with this element's instance ID. Combinations not
    /// matched below, such as 2 valence with 2 noninteracting, or 0 or more than 4 valence, leave
    /// electrons as it was.
    /// </summary>
    private void SpawnValenceElectrons()
    {
        if (valenceElectrons > 0)
        {

            if (valenceElectrons == 1)
            {
                electrons = new Electron[1];
                // Positions are world coordinates taken from the element's position at Start;
                // parenting keeps that world position, so the offsets then move with the element.
                GameObject electronEle1 = Instantiate(electron, new Vector3(transform.position.x + .65f, transform.position.y + .25f), new Quaternion()) as GameObject;
                electronEle1.transform.parent = transform;
                electrons[0] = electronEle1.GetComponent<Electron>();
                electrons[0].elementID = GetInstanceID();
                // Six lone-pair dots fill the left, top and bottom sides in pairs, leaving the
                // right side to the single electron.
                if (noninteractingValenceElectrons == 6)
                {
                    GameObject dotEle1 = Instantiate(dot, new Vector3(transform.position.x - .65f, transform.position.y + .25f), new Quaternion()) as GameObject;
                    dotEle1.transform.parent = transform;
                    GameObject dotEle2 = Instantiate(dot, new Vector3(transform.position.x - .65f, transform.position.y - .25f), new Quaternion()) as GameObject;
                    dotEle2.transform.parent = transform;
                    GameObject dotEle3 = Instantiate(dot, new Vector3(transform.position.x + .25f, transform.position.y + .65f), new Quaternion()) as GameObject;
                    dotEle3.transform.parent = transform;
                    GameObject dotEle4 = Instantiate(dot, new Vector3(transform.position.x - .25f, transform.position.y + .65f), new Quaternion()) as GameObject;
                    dotEle4.transform.parent = transform;
                    GameObject dotEle5 = Instantiate(dot, new Vector3(transform.position.x + .25f, transform.position.y - .65f), new Quaternion()) as GameObject;
                    dotEle5.transform.parent = transform;
                    GameObject dotEle6 = Instantiate(dot, new Vector3(transform.position.x - .25f, transform.position.y - .65f), new Quaternion()) as GameObject;
                    dotEle6.transform.parent = transform;
                }
            }
            else if (valenceElectrons == 2 && noninteractingValenceElectrons == 0)
            {
                // Both electrons sit on the right side, 0.325 above and below centre.
                electrons = new Electron[2];
                GameObject electronEle1 = Instantiate(electron, new Vector3(transform.position.x + .82f, transform.position.y + .325f), new Quaternion()) as GameObject;
                electronEle1.transform.parent = transform;
                electrons[0] = electronEle1.GetComponent<Electron>();
                electrons[0].elementID = GetInstanceID();
                GameObject electronEle2 = Instantiate(electron, new Vector3(transform.position.x + .82f, transform.position.y - .325f), new Quaternion()) as GameObject;
                electronEle2.transform.parent = transform;
                electrons[1] = electronEle2.GetComponent<Electron>();
                electrons[1].elementID = GetInstanceID();
            }
            else if (valenceElectrons == 2 && noninteractingValenceElectrons == 4)
            {
                // Electrons go left and right, and two dot pairs go above and below.
                electrons = new Electron[2];
                GameObject electronEle1 = Instantiate(electron, new Vector3(transform.position.x + .65f, transform.position.y), new Quaternion()) as GameObject;
                electronEle1.transform.parent = transform;
                electrons[0] = electronEle1.GetComponent<Electron>();
                electrons[0].elementID = GetInstanceID();
                GameObject electronEle2 = Instantiate(electron, new Vector3(transform.position.x - .65f, transform.position.y), new Quaternion()) as GameObject;
                electronEle2.transform.parent = transform;
                electrons[1] = electronEle2.GetComponent<Electron>();
                electrons[1].elementID = GetInstanceID();
                GameObject dotEle1 = Instantiate(dot, new Vector3(transform.position.x + .25f, transform.position.y - .65f), new Quaternion()) as GameObject;
                dotEle1.transform.parent = transform;
                GameObject dotEle2 = Instantiate(dot, new Vector3(transform.position.x - .25f, transform.position.y - .65f), new Quaternion()) as GameObject;
                dotEle2.transform.parent = transform;
                GameObject dotEle3 = Instantiate(dot, new Vector3(transform.position.x + .25f, transform.position.y + .65f), new Quaternion()) as GameObject;
                dotEle3.transform.parent = transform;
                GameObject dotEle4 = Instantiate(dot, new Vector3(transform.position.x - .25f, transform.position.y + .65f), new Quaternion()) as GameObject;
                dotEle4.transform.parent = transform;
            }
            else if (valenceElectrons == 3)
            {
                electrons = new Electron[3];
                GameObject electronEle1 = Instantiate(electron, new Vector3(transform.position.x, transform.position.y + .82f), new Quaternion()) as GameObject;
                electronEle1.transform.parent = transform;
                electrons[0] = electronEle1.GetComponent<Electron>();
                electrons[0].elementID = GetInstanceID();
                GameObject electronEle2 = Instantiate(electron, new Vector3(transform.position.x + .82f, transform.position.y), new Quaternion()) as GameObject;
                electronEle2.transform.parent = transform;
                electrons[1] = electronEle2.GetComponent<Electron>();
                electrons[1].elementID = GetInstanceID();
                GameObject electronEle3 = Instantiate(electron, new Vector3(transform.position.x - .82f, transform.position.y), new Quaternion()) as GameObject;
                electronEle3.transform.parent = transform;
                electrons[2] = electronEle3.GetComponent<Electron>();
                electrons[2].elementID = GetInstanceID();
            }
            else if (valenceElectrons == 4)
            {
                electrons = new Electron[4];
                GameObject electronEle1 = Instantiate(electron, new Vector3(transform.position.x + .82f, transform.position.y), new Quaternion()) as GameObject;
                electronEle1.transform.parent = transform;
                electrons[0] = electronEle1.GetComponent<Electron>();
                electrons[0].elementID = GetInstanceID();
                GameObject electronEle2 = Instantiate(electron, new Vector3(transform.position.x, transform.position.y + .82f), new Quaternion()) as GameObject;
                electronEle2.transform.parent = transform;
                electrons[1] = electronEle2.GetComponent<Electron>();
                electrons[1].elementID = GetInstanceID();
                GameObject electronEle3 = Instantiate(electron, new Vector3(transform.position.x - .82f, transform.position.y), new Quaternion()) as GameObject;
                electronEle3.transform.parent = transform;
                electrons[2] = electronEle3.GetComponent<Electron>();
                electrons[2].elementID = GetInstanceID();
                GameObject electronEle4 = Instantiate(electron, new Vector3(transform.position.x, transform.position.y - .82f), new Quaternion()) as GameObject;
                electronEle4.transform.parent = transform;
                electrons[3] = electronEle4.GetComponent<Electron>();
                electrons[3].elementID = GetInstanceID();
            }
        }
    }

    /// <summary>
    /// Shows the label only for positive counts, with a plus sign for metals and a minus otherwise:
    /// ionicBonds 2 shows "+2" on a metal and "-2" on a nonmetal. Counts above 4 show the label
    /// with its previous text, and negative counts leave both visibility and text untouched.
    /// </summary>
    private void ManageIonicCharge()
    {
        if (ionicBonds == 0)
            ionicCharge.SetActive(false);
        if (ionicBonds > 0)
        {
            ionicCharge.SetActive(true);
            if (ionicBonds == 1)
            {
                if (metal)
                    ionicCharge.GetComponent<TextMesh>().text = "+1";
                else
                    ionicCharge.GetComponent<TextMesh>().text = "-1";
            }
            if (ionicBonds == 2)
            {
                if (metal)
                    ionicCharge.GetComponent<TextMesh>().text = "+2";
                else
                    ionicCharge.GetComponent<TextMesh>().text = "-2";
            }
            else if (ionicBonds == 3)
            {
                if (metal)
                    ionicCharge.GetComponent<TextMesh>().text = "+3";
                else
                    ionicCharge.GetComponent<TextMesh>().text = "-3";
            }
            else if (ionicBonds == 4)
            {
                if (metal)
                    ionicCharge.GetComponent<TextMesh>().text = "+4";
                else
                    ionicCharge.GetComponent<TextMesh>().text = "-4";
            }
        }
    }

    /// <summary>
    /// While drag is set, each frame projects the cursor onto a plane distanceInFrontOfCamera units
    /// from the main camera.
    /// </summary>
    private void DragElement()
    {
        if (drag)
        {
            CameraWorldManipVector = new Vector3(Input.mousePosition.x, Input.mousePosition.y, distanceInFrontOfCamera);
            gameObject.GetComponent<Transform>().position = Camera.main.ScreenToWorldPoint(CameraWorldManipVector);
        }
    }

    /// <summary>
    /// For each bonded element, counts this element's electrons whose elementID equals that
    /// element's instance ID and gives all of them the matching order: 1 Single, 2 Double, 3
    /// Triple, anything else None. For example, two matching electrons both become Double. An
    /// element listed twice is processed twice with the same result.
    /// </summary>
    private void UpdateElectronBondCount()
    {
        foreach (Element e in elements)
        {
            int count = 0;
            foreach (Electron electron in electrons)
            {
                if (electron.elementID == e.GetInstanceID())
                {
                    count++;
                }
            }
            foreach (Electron electron in electrons)
            {
                if (electron.elementID == e.GetInstanceID())
                {
                    switch (count)
                    {
                        case 1:
                            electron.bond = Electron.Bond.Single;
                            break;
                        case 2:
                            electron.bond = Electron.Bond.Double;
                            break;
                        case 3:
                            electron.bond = Electron.Bond.Triple;
                            break;
                        default:
                            electron.bond = Electron.Bond.None;
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Disconnect is called on each electron's partner and then on the electron itself, so both
    /// ends of every link are handled before the children are destroyed with this object.
    /// </summary>
    void OnDestroy()
    {
        foreach (Electron electron in electrons)
        {
            if(electron.connectedElectron)
                electron.connectedElectron.Disconnect();
            electron.Disconnect();
        }
    }
}
