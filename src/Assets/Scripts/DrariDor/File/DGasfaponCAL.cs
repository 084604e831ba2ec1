/*
 * Looks up names by kind in the loaded table, taking the first row whose version is the current
 * language ID or 100. A Name of "0" splits the rows: GetGasfaponNameByKind wants such a row and
 * returns its GasfaponName, while GetNameByKind skips it and returns Name. Both return an empty
 * string when nothing matches.
 */
using UnityEngine;

public class TGasfaponCALFile : TLoadFile<rGasfaponCALType>
{
    public TGasfaponCALFile()
    {
    }
    public string GetGasfaponNameByKind(int iKind)
    {
        string aText = string.Empty;
        for (int i = 0; i < GetRecordAmount(); i++)
        {
            rGasfaponCALType aData = GetRecordByIndex(i);
            // Rows with version 100 pass for every language, alongside the current language's
            // rows.
            if (aData.version != DefineProgram.mLanguageID && aData.version != 100) continue;

            if (aData.Gasfapon == iKind && aData.Name == "0")
            {
                aText = aData.GasfaponName;
                break;
            }
        }
        return aText;
    }
    public string GetNameByKind(int iKind)
    {
        string aText = string.Empty;
        for (int i = 0; i < GetRecordAmount(); i++)
        {
            rGasfaponCALType aData = GetRecordByIndex(i);
            if (aData.version != DefineProgram.mLanguageID && aData.version != 100) continue;
            
            if (aData.Gasfapon == iKind && aData.Name!="0")
            {
                aText = aData.Name;
                break;
            }
        }
        return aText;
    }
}
