/*
 * RadioButton subclass whose static constructor makes WPF look up a default style keyed to Btn
 * instead of RadioButton.
 */
using System.Windows;
using System.Windows.Controls;


namespace LoginPage.Utilities
{
    public class Btn : RadioButton
    {

        static Btn()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Btn), new FrameworkPropertyMetadata(typeof(Btn)));
        }


    }
}
