/*
 * Two plain data holders, one for an operation outcome (a message and a result flag) and one for
 * sign-up details. Every property is freely settable, and nothing is validated here.
 */
using System;

namespace Evvezo.ContentDelivery.Registration
{
    public class OperationCompletedArgs
    {
        public String Message { get; set; }
        public Boolean Result { get; set; }
    }

    public class RegistrationData
    {
        public String Email { get; set; }
        public String Password { get; set; }
        public String FirstName { get; set; }
        public String LastName { get; set; }
        public String University { get; set; }
        /// <summary>
        /// A plain integer, so 0 is what an unset year holds.
        /// </summary>
        public Int32 GraduationYear { get; set; }
        public String Gender { get; set; }
    }
}
