/*
 * Process-wide static list of scanned card pictures, readable and writable from anywhere.
 */
using System.Collections.Generic;
using IxlaRix.Model;

namespace IxlaRix.Service
{
    public class CardScanDPLService
    {
        public static List<CardPictureModel> AllCardInfo = new List<CardPictureModel>();
    }
}
