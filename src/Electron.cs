using UnityEngine;

/// <summary>
/// One bonding electron of a tile. The left button held on a free electron highlights it; released
/// over a free electron of another tile, it links the two and bonds their tiles.
/// </summary>
public class Electron : MonoBehaviour
{
    public enum Bond { None, Single, Double, Triple }

    public Bond bond;
    /// <summary>
    /// Its own tile's instance ID while free, its partner tile's while linked.
    /// </summary>
    public int elementID;
    public Electron connectedElectron;

    void Update()
    {
        // The release reaches OnMouseOver on the target before any Update, so the highlight is
        // cleared only after the target has bonded.
        if (Input.GetMouseButtonUp(0) && State.electronHighlighted == this)
        {
            State.isSomethingBeingHighlighted = false;
            State.electronHighlighted = null;
        }
    }

    void OnMouseOver()
    {
        if (Input.GetMouseButton(0))
        {
            if (!State.isSomethingBeingDragged && !State.isSomethingBeingHighlighted && !connectedElectron)
            {
                State.isSomethingBeingHighlighted = true;
                State.electronHighlighted = this;
            }
        }
        else if (Input.GetMouseButtonUp(0) && State.isSomethingBeingHighlighted)
        {
            Connect(State.electronHighlighted);
        }
    }

    /// <summary>
    /// Raises the bond one step, no higher than Triple.
    /// </summary>
    public void IncreaseBond()
    {
        if (bond < Bond.Triple)
        {
            bond++;
        }
    }

    /// <summary>
    /// Unlinks this end only: its tile breaks the bond with the partner's tile, and the electron is
    /// free again.
    /// </summary>
    public void Disconnect()
    {
        Element element = GetComponentInParent<Element>();
        if (connectedElectron)
        {
            Element partner = connectedElectron.GetComponentInParent<Element>();
            if (IsIonic(element, partner))
                element.BreakIonicBond(partner);
            else
                element.BreakBond(partner);
        }
        connectedElectron = null;
        elementID = element.GetInstanceID();
        bond = Bond.None;
    }

    /// <summary>
    /// Links this electron with the highlighted one when this one is free and on another tile, then
    /// bonds the two tiles each way.
    /// </summary>
    private void Connect(Electron highlighted)
    {
        Element element = GetComponentInParent<Element>();
        Element partner = highlighted.GetComponentInParent<Element>();
        if (connectedElectron || element == partner)
        {
            return;
        }
        connectedElectron = highlighted;
        highlighted.connectedElectron = this;
        elementID = partner.GetInstanceID();
        highlighted.elementID = element.GetInstanceID();
        if (IsIonic(element, partner))
        {
            element.IonicBond(partner);
            partner.IonicBond(element);
        }
        else
        {
            element.Bond(partner);
            partner.Bond(element);
        }
    }

    /// <summary>
    /// A bond is ionic when exactly one of the two tiles is a metal.
    /// </summary>
    private static bool IsIonic(Element a, Element b)
    {
        return a.metal != b.metal;
    }
}
