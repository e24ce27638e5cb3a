namespace MyMedicineShared.Models
{
    /*
     * SharedEnumerations class contains enums that both the server
     * and client need in order to correctly function
     */
    public class SharedEnumerations
    {
        /*
         * QuestionType contains an enumeration that is a list of possible question types 
         * that can be used for the app. These values are used in the QuestionType model.
         * 
         */
        public enum QuestionType
        {
            /// <summary>
            /// The numbers are serialized and shared with the server, so existing values must not
            /// be renumbered.
            /// </summary>
            Rating = 0,
            /// <summary>
            /// Must stay 1.
            /// </summary>
            MultipleChoice = 1,
            /// <summary>
            /// Must stay 2.
            /// </summary>
            DropDown = 2,
            /// <summary>
            /// Must stay 3. New types should take new numbers.
            /// </summary>
            ShortAnswer = 3
        }
    }
}
