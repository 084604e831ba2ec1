/*
 * Gathers a week's mark IDs in two passes over the loaded table. The first pass counts the rows
 * with that WeekID. The second copies in MarkIDs that also have the stage above Finish and for
 * which GMark.Is is false against CommonSF.
 */
using UnityEngine;

public class TMark : TLoadFile<rMarkType>
{
    private rMarkType mData;
    public TMark()
    {
    }
    public ushort[] GetMarkID(byte iStage,ushort iID)
    {
        ushort[] aID;     //彩蛋ID
        byte aNum=0;	//彩蛋數量
        for(int i = 0; i < GetRecordAmount(); i++)
        {
            mData=GetRecordByIndex(i);
            if(mData.WeekID==iID)
            {
                aNum++;
            }
        }
        // The array is sized by WeekID alone, so rows dropped by the filters leave trailing slots
        // at 0.
        aID=new ushort[aNum];
        int cc=0;
        int record=0;
        for(;cc < GetRecordAmount();cc++)
        {
            mData=GetRecordByIndex(cc);
            if(mData.WeekID==iID && iStage > mData.Finish && !GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF,mData.MarkID))
            {
                aID[record]=mData.MarkID;
                record++;
            }
        }

        return aID;
    }
}
