/*
 * Wraps the LoadMail response, whose only field is an optional list of stat.Mail under tag 1. The
 * mails setter flags has_field slot 0, which encode checks before writing the list and ToString
 * checks before printing it. The byte-array constructor decodes at once and skips tags other than
 * 1.
 */
using System.Collections.Generic;
using Sproto;
 
// in response {
//   1 : *Mail mails
// }




namespace SprotoType {
public class LoadMail {
    
    public LoadMail() {
    }

    // (response)
    public class response : Sproto.SprotoTypeBase {
        #region add_field_api
        List<stat.Mail> _mails;
         
        public response() : base(max_field_count) {
        }

        public response(byte[] buffer) : base(max_field_count, buffer) {
            decode();
        }

        public List<stat.Mail> mails {
            get {
                return _mails;
            }
            set {
                // The flag is set even when an empty list is assigned, so encode still passes an
                // empty list to write_obj.
                has_field.set_field(0, true);
                _mails = value;
            }
        }

        public bool HasMails {
            get {
                return has_field.has_field(0);
            }
        }

        #endregion
        protected override void decode() {
            int tag = -1;
            while (-1 != (tag = deserialize.read_tag())) {
                switch (tag) {
                        case 1/*mails*/: {
                            mails = deserialize.read_obj_list<stat.Mail>();
                            break;
                        }
                    default:
                        deserialize.read_unknow_data();
                        break;
                }
            }
        }

        public override int encode(Sproto.SprotoStream stream) {
            serialize.open(stream);
            if (has_field.has_field(0)) {
                serialize.write_obj<stat.Mail>(mails, 1/*mails*/);
            }


            return serialize.close();
        }

        public override string ToString() {
            string ret = "{";
            if (has_field.has_field(0)) {
                // Mail entries print back to back between the outer braces, each followed by ';'.
                foreach(stat.Mail item in mails) {
                    ret += "" + item.ToString() + ";";
                }
            }
            ret += "}";
            return ret;
        }
        /// <summary>
        /// Highest tag 1 plus one.
        /// </summary>
        private static int max_field_count = 2;

    }
}

} // end namespace SprotoType
