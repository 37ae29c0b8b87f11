/*
 * Holds pet info, a change-ID list and a first-get flag in one static instance.
 */
using System.Collections.Generic;

public class PetData
{
    public static PetData myData = new PetData();

    public PetInfo petInfo;
    public List<int> changeIDList = new List<int>();
    public bool bFirstGet = false;
}
