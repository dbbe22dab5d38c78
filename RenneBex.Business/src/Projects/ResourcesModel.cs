/*
 * Holds one resource's details as bindable properties: identity and parent ids, contact fields,
 * role and calendar, cost rate, unit limits and a task id. Each getter returns a private field.
 * Each setter writes the field, then calls NotifyPropertyChanged, inherited from BusinessBase,
 * with the property's name as a string literal. No setter compares with the old value or checks
 * input, so assigning the same value still notifies, and nulls or negative numbers are stored as
 * given.
 */
using RenneBex.Business.Core;

namespace RenneBex.Business.Projects

{

    public class ResourcesModel : BusinessBase

    {

        /// <summary>
        /// Fields default to 0, null or 0.0 until set. Several differ in name from their
        /// properties, such as unit_id behind Unit_Of_Measure.
        /// </summary>
        int task_id;

        int resources_id;

        string resource_name;

        string employee_code;

        string title;

        string email_address;

        string office_phone;

        int parent_resource_id;

        string resource_type;

        int unit_id;

        string role_name;

        string calendar_name;

        string currency;

        string cost_unit;

        /// <summary>
        /// Rate and factor use decimal while unit counts below use double, so arithmetic mixing
        /// them needs an explicit conversion.
        /// </summary>
        decimal standard_rate;

        decimal overtime_factor;

        double default_units;

        double max_units;

        /// <summary>
        /// Nullable, so a resource with no start date holds null rather than DateTime.MinValue.
        /// </summary>
        System.DateTime? resource_start_date;

        string resource_code;

        int role_id;

        int calendar_id;



        public int Role_Id

        {

            get { return role_id; }

            set

            {

                role_id = value;

                // The literal must match the property name exactly; renaming Role_Id without
                // changing it would notify under a name no property has.
                NotifyPropertyChanged("Role_Id");

            }

        }



        public int Calendar_Id

        {

            get { return calendar_id; }

            set

            {

                calendar_id = value;

                NotifyPropertyChanged("Calendar_Id");

            }

        }



        public string Resource_Type

        {

            get { return resource_type; }

            set

            {

                resource_type = value;

                NotifyPropertyChanged("Resource_Type");

            }

        }



        /// <summary>
        /// Exposes resource_start_date under a different name; the notification uses
        /// Resource_Start.
        /// </summary>
        public System.DateTime? Resource_Start

        {

            get { return resource_start_date; }

            set

            {

                resource_start_date = value;

                NotifyPropertyChanged("Resource_Start");

            }

        }



        public double Max_Units

        {

            get { return max_units; }

            set

            {

                max_units = value;

                NotifyPropertyChanged("Max_Units");

            }

        }



        public double Default_Units

        {

            get { return default_units; }

            set

            {

                default_units = value;

                NotifyPropertyChanged("Default_Units");

            }

        }



        public decimal OverTime_Factor

        {

            get { return overtime_factor; }

            set

            {

                overtime_factor = value;

                NotifyPropertyChanged("OverTime_Factor");

            }

        }



        public decimal Standard_Rate

        {

            get { return standard_rate; }

            set

            {

                standard_rate = value;

                NotifyPropertyChanged("Standard_Rate");

            }

        }



        /// <summary>
        /// Backed by cost_unit; the notified name is the property name, Cost_Unit_Of_Resource.
        /// </summary>
        public string Cost_Unit_Of_Resource

        {

            get { return cost_unit; }

            set

            {

                cost_unit = value;

                NotifyPropertyChanged("Cost_Unit_Of_Resource");

            }

        }



        public string Currency

        {

            get { return currency; }

            set

            {

                currency = value;

                NotifyPropertyChanged("Currency");

            }

        }



        public string Calendar

        {

            get { return calendar_name; }

            set

            {

                calendar_name = value;

                NotifyPropertyChanged("Calendar");

            }

        }



        /// <summary>
        /// Stores the role's name in role_name, separate from the numeric Role_Id; setting one does
        /// not change the other.
        /// </summary>
        public string Primary_Role

        {

            get { return role_name; }

            set

            {

                role_name = value;

                NotifyPropertyChanged("Primary_Role");

            }

        }



        /// <summary>
        /// An int stored in unit_id, so the measure is held as a number, not as text.
        /// </summary>
        public int Unit_Of_Measure

        {

            get { return unit_id; }

            set

            {

                unit_id = value;

                NotifyPropertyChanged("Unit_Of_Measure");

            }

        }



        public string Resource_Name

        {

            get { return resource_name; }

            set

            {

                resource_name = value;

                NotifyPropertyChanged("Resource_Name");

            }

        }



        public int Resources_ID

        {

            get { return resources_id; }

            set

            {

                resources_id = value;

                NotifyPropertyChanged("Resources_ID");

            }

        }



        public string Resource_Code

        {

            get { return resource_code; }

            set

            {

                resource_code = value;

                NotifyPropertyChanged("Resource_Code");

            }

        }



        public string Title

        {

            get { return title; }

            set

            {

                title = value;

                NotifyPropertyChanged("Title");

            }

        }



        public string Employee_Code

        {

            get { return employee_code; }

            set

            {

                employee_code = value;

                NotifyPropertyChanged("Employee_Code");

            }

        }



        public string Office_Phone

        {

            get { return office_phone; }

            set

            {

                office_phone = value;

                NotifyPropertyChanged("Office_Phone");

            }

        }



        public string Email_Address

        {

            get { return email_address; }

            set

            {

                email_address = value;

                NotifyPropertyChanged("Email_Address");

            }

        }



        /// <summary>
        /// No check ties this to Resources_ID; 0 is the unset value.
        /// </summary>
        public int Parent_Resource_Id

        {

            get { return parent_resource_id; }

            set

            {

                parent_resource_id = value;

                NotifyPropertyChanged("Parent_Resource_Id");

            }

        }



        /// <summary>
        /// Sits alongside Resources_ID, so one instance pairs this resource with one task id.
        /// </summary>
        public int Task_ID

        {

            get { return task_id; }

            set

            {

                task_id = value;

                NotifyPropertyChanged("Task_ID");

            }

        }

    }

}
