using System;

namespace MyMedicineShared
{
    /***
     * 
     * Command Super class
     * Stores information to be transmitted
     * Similar to the Response class with its purpose of being the superclass
     */
    public class Command<T>
    {
        /*
         * Type designated model object
         */
        public T Model { get; set; }

        /**
         * Integer designated method type
         * Specifies what the serverside should be doing with the command
         */
        public int Method { get; set; }

        /***
         * Which sub system the command is for.
         * This is so that the serverside determines what clientside
         * initiated the command.
         */
        public string Callee { get; set; }
    }
}
