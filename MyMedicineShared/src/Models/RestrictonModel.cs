namespace MyMedicineShared.Models
{
    /*
     * The RestrictionModel class defines a question's restriction. (if any)
     * A restriction is tied to a question's type. For example,
     * a rating question can have a maximum and a minimum.
     */
    public class RestrictonModel
    {
        // Max is the maximum rating that can be selected
        public int Max { get; set; }

        // Min is the minimum rating that can be selected
        public int Min { get; set; }

        // Error to be presented upon the min rating being violated
        public string MinError { get; set; } 

        // Step is the divisions between min and max; i.e (0, 3, 6, 9) 
        // step = 3
        public int Step { get; set; }   

        // Error to be presented upon the step being violated
        public string StepError { get; set; } 

        // Maximum numbers of characters in a short answer question
        public string MaxText { get; set; }

        // Minimum numbers of characters in a short answer question
        public string MinText { get; set; } // Minimum answer length
    }
}
