/*
 * Holds server name, database, user name and password as strings, plus creation time and author;
 * CreatedOn defaults to DateTime.MinValue.
 */
using System;



namespace RenneBex.Business.WebApiModels

{

    public class ServerP6Model

    {



        public string ServerName { get; set; }

        public string DatabaseName { get; set; }



        public string UserName { get; set; }

        public string Password { get; set; }



        public DateTime CreatedOn { get; set; }

        public string CreatedBy { get; set; }



    }

}
