/*
 * Reads company parameters from the business system. Init loads Vat1 to Vat4 from the first Prm2
 * record into VatCodes, and GetCompanyName returns the first field of the first Prm record as
 * text. VatCodes stays null until Init has run.
 */
using BELNOLIO.Adk.Models;
using System;

namespace ArtikelEtikett.Controllers
{
    public class PrmController
    {
        #region Public Constructors
        public PrmController()
        {
            VatCodes = null;
        }
        #endregion Public Constructors

        #region Public Properties

        public int[] VatCodes { get; set; }


        #endregion Public Properties

        #region Public Methods

        public void Init()
        {
            using (Prm2 prm2helper = new Prm2())
            {
                prm2helper.AdkNavFirst();
                SetVatCodes(prm2helper);
            }
        }

        internal string GetCompanyName()
        {
            using (Prm prm = new Prm())
            {
                prm.AdkNavFirst();
                return prm.AsString(0);
            }

        }

        /// <summary>
        /// Index 0 holds 0 and indices 1 to 4 hold Vat1 to Vat4, so the value for Vat n sits at
        /// index n. Convert.ToInt32 rounds any fractional value to the nearest whole number.
        /// </summary>
        private void SetVatCodes(Prm2 prm2helper)
        {
            VatCodes = new int[5];

            VatCodes[0] = 0;
            VatCodes[1] = Convert.ToInt32(prm2helper.Vat1);
            VatCodes[2] = Convert.ToInt32(prm2helper.Vat2);
            VatCodes[3] = Convert.ToInt32(prm2helper.Vat3);
            VatCodes[4] = Convert.ToInt32(prm2helper.Vat4);
        }
        #endregion Public Methods
    }
}
