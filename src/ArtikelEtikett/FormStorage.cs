/*
 * Keeps one lazily created log form and one application form, each built on the first read of its
 * property, and closes and disposes both together through DisposeForms.
 */
using ArtikelEtikett.Dialogs;
using System.Windows.Forms;

namespace ArtikelEtikett
{
    class FormStorage
    {
        static FormLogMessages logform;
        public static FormLogMessages LogForm
        {
            get
            {
                if(null == FormStorage.logform)
                {
                    FormStorage.logform = new FormLogMessages();
                }
                return FormStorage.logform;
            }
        }

        static FormApplication appform;
        public static FormApplication AppForm
        {
            get
            {
                if (null == FormStorage.appform)
                {
                    FormStorage.appform = new FormApplication();
                }
                return FormStorage.appform;
            }
        }

        public static void DisposeForms()
        {
            // Reads the fields rather than the properties, so a form that was never requested is
            // not created only to be disposed. Null entries are skipped, and an exception from
            // Close or Dispose is swallowed so the other form is still handled.
            foreach (var form in new Form[] { logform, appform, })
            {
                try
                {
                    if (null != form)
                    {
                        form.Close();
                        form.Dispose();
                    }
                }
                catch
                {
                    
                }
            }
        }
    }
}
