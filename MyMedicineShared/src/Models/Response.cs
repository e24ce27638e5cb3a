using System;

namespace MyMedicineShared.Models
{
    /***
     * 
     * Response Super class
     * Stores information to be transmitted
     * Similar to the Command class with its purpose of JSON conversion
     * but not for sending back any type of commands to the server
     */
    [Serializable]
    public class Response<T>
    {
        /*
         * Type designated model object
         */
        public T Model { get; set; }

        /*
         * Dictates whether or not an error has occurred
         */
        public string Error { get; set; }

        /*
         * Indicates whether a request to the server has failed or succeded
         */
        public int HttpStatusCode { get; set; }

        /*
         * Computed bool value that gives true if error has returned or
         * false if no error occurs.
         */
        public bool HasError { get { return !string.IsNullOrEmpty(Error);  } }
    }
}
