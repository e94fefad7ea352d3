/*
 * Lists the button kinds Ok, Yes and Cancel as an enum.
 */
namespace QuasaNor.Client
{
    public enum ButtonTypeEnum
    {
        Ok,
        Yes,
        Cancel
    }
}
