/*
 * Empty form shell; InitializeComponent loads no layout and sets nothing.
 */
using UnityEngine;
using UnityForms;

public class DisassembleItemDlg : EzForm
{
    public override void InitializeComponent() 
    {
    }

}
