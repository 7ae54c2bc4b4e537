// Stand-in for EZ GUI's panel tab: a radio button that, when clicked, brings its panel in through
// its panel manager, then raises ButtonClick and its value-changed delegate.
using UnityEngine;

public class UIPanelTab : UIRadioBtn
{
    /// <summary>The panel the tab shows.</summary>
    public UIPanelBase panel;
    /// <summary>The manager of the tab's panels.</summary>
    public UIPanelManager panelManager;

    /// <summary>Called with the tab when it is clicked.</summary>
    public EZValueChangedDelegate ButtonClick;

    protected override void OnClick()
    {
        Value = true;
        if (panelManager != null && panel != null) panelManager.BringIn(panel);
        if (ButtonClick != null) ButtonClick(this);
        RaiseValueChanged();
    }
}
