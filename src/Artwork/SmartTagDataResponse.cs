/*
 * Wraps a list of SmartTag with success and error flags; the list is not created here.
 */
using System.Collections.Generic;

namespace Fendetec.Artwork
{

    public class SmartTagDataResponse
    {
        public bool isSucess{ get;set; }
        public bool isError { get; set; }
        public string ErrorMessage { get; set; }

        public List<SmartTag> SmartTagData;
    }
}
