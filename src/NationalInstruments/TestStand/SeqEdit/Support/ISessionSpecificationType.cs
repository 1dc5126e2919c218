/*
 * Internal source of ISweepNodeItem lists; GetUniqueID turns an ID into the unique form that the
 * channel and parameter lookups take.
 */
using System.Collections.Generic;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    internal interface ISessionSpecificationType
    {
        List<ISweepNodeItem> GetItems();
        string GetUniqueID(string id);
        string GetValueExpression(string id);
        List<ISweepNodeItem> GetSessionChannelValues(string uniqueID);
        List<ISweepNodeItem> GetSessionParameterValues(string uniqueID);
    }
}
