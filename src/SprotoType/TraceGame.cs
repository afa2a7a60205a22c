/*
 * Holds one request of eleven scalar fields under wire tags 1 to 11: six integers and five
 * strings, with no nested objects. Setters set presence bit tag minus one. decode routes each tag
 * through the matching setter using read_integer or read_string. encode writes only fields with
 * set bits, in ascending tag order, using the matching writer. The string and integer split must
 * match on both sides, because tags 2 to 5 and 7 are read as strings and all others as integers.
 */
using Sproto;

namespace SprotoType
{
    public class TraceGame
    {
        public class request: SprotoTypeBase
        {
            /// <summary>
            /// Passed as the field-count argument to both constructors.
            /// </summary>
            private static int max_field_count = 12;

            public request() : base(max_field_count) {}
            /// <summary>
            /// The base is given the buffer before decode runs, so the fields are filled by the
            /// time the constructor returns.
            /// </summary>
            public request(byte[] buffer) : base(max_field_count, buffer) {
                decode ();
            }

            private long _ttype;
            public long ttype {
                get {
                    return this._ttype;
                }
                set {
                    // Bit 0 goes with tag 1; every field here follows the same offset of one.
                    base.has_field.set_field(0, true);
                    this._ttype = value;
                }
            }
            public bool HasTtype {
                get{
                    return base.has_field.has_field(0);
                }
            }
            /// <summary>
            /// openid is tag 2, the first of the string fields.
            /// </summary>
            private string _openid;
            public string openid {
                get {
                    return this._openid;
                }
                set {
                    base.has_field.set_field(1, true);
                    this._openid = value;
                }
            }
            public bool HasOpenid {
                get{
                    return base.has_field.has_field(1);
                }
            }
            private string _device;
            public string device {
                get {
                    return this._device;
                }
                set {
                    base.has_field.set_field(2, true);
                    this._device = value;
                }
            }
            public bool HasDevice {
                get{
                    return base.has_field.has_field(2);
                }
            }
            private string _os;
            public string os {
                get {
                    return this._os;
                }
                set {
                    base.has_field.set_field(3, true);
                    this._os = value;
                }
            }
            public bool HasOs {
                get{
                    return base.has_field.has_field(3);
                }
            }
            /// <summary>
            /// ip is held as a string under tag 5.
            /// </summary>
            private string _ip;
            public string ip {
                get {
                    return this._ip;
                }
                set {
                    base.has_field.set_field(4, true);
                    this._ip = value;
                }
            }
            public bool HasIp {
                get{
                    return base.has_field.has_field(4);
                }
            }
            /// <summary>
            /// network is an integer under tag 6, between two string fields.
            /// </summary>
            private long _network;
            public long network {
                get {
                    return this._network;
                }
                set {
                    base.has_field.set_field(5, true);
                    this._network = value;
                }
            }
            public bool HasNetwork {
                get{
                    return base.has_field.has_field(5);
                }
            }
            /// <summary>
            /// country is a string at tag 7, whereas UpdateCountry carries its country as an
            /// integer, so the two are not interchangeable.
            /// </summary>
            private string _country;
            public string country {
                get {
                    return this._country;
                }
                set {
                    base.has_field.set_field(6, true);
                    this._country = value;
                }
            }
            public bool HasCountry {
                get{
                    return base.has_field.has_field(6);
                }
            }
            private long _step;
            public long step {
                get {
                    return this._step;
                }
                set {
                    base.has_field.set_field(7, true);
                    this._step = value;
                }
            }
            public bool HasStep {
                get{
                    return base.has_field.has_field(7);
                }
            }
            private long _result;
            public long result {
                get {
                    return this._result;
                }
                set {
                    base.has_field.set_field(8, true);
                    this._result = value;
                }
            }
            public bool HasResult {
                get{
                    return base.has_field.has_field(8);
                }
            }
            private long _reason;
            public long reason {
                get {
                    return this._reason;
                }
                set {
                    base.has_field.set_field(9, true);
                    this._reason = value;
                }
            }
            public bool HasReason {
                get{
                    return base.has_field.has_field(9);
                }
            }
            /// <summary>
            /// us_ts is tag 11, the last field, stored as a long.
            /// </summary>
            private long _us_ts;
            public long us_ts {
                get {
                    return this._us_ts;
                }
                set {
                    base.has_field.set_field(10, true);
                    this._us_ts = value;
                }
            }
            public bool HasUs_ts {
                get{
                    return base.has_field.has_field(10);
                }
            }


            protected override void decode ()
            {
                int tag = -1;
                // Reads tags until -1; a field absent from the buffer keeps its bit clear and its
                // type's default value.
                while (-1 != (tag = this.deserialize.read_tag ())) {
                    switch (tag) {
                    case 1:
                        this.ttype = this.deserialize.read_integer ();
                        break;
                    case 2:
                        // Tags 2, 3, 4, 5 and 7 must be read with read_string; reading them as
                        // integers would misread the field.
                        this.openid = this.deserialize.read_string ();
                        break;
                    case 3:
                        this.device = this.deserialize.read_string ();
                        break;
                    case 4:
                        this.os = this.deserialize.read_string ();
                        break;
                    case 5:
                        this.ip = this.deserialize.read_string ();
                        break;
                    case 6:
                        this.network = this.deserialize.read_integer ();
                        break;
                    case 7:
                        this.country = this.deserialize.read_string ();
                        break;
                    case 8:
                        this.step = this.deserialize.read_integer ();
                        break;
                    case 9:
                        this.result = this.deserialize.read_integer ();
                        break;
                    case 10:
                        this.reason = this.deserialize.read_integer ();
                        break;
                    case 11:
                        this.us_ts = this.deserialize.read_integer ();
                        break;
                    default:
                        // Tags outside 1 to 11 are consumed and ignored so that later known tags
                        // still decode.
                        this.deserialize.read_unknow_data ();
                        break;
                    }
                }
            }
            /// <summary>
            /// Writes set fields from tag 1 to 11 and returns the int reported by serialize.close.
            /// </summary>
            public override int encode (SprotoStream stream)
            {
                this.serialize.open (stream);

                // Each check tests bit n and writes tag n plus one; a request with only ttype and
                // step set writes tags 1 and 8.
                if (base.has_field.has_field(0)) {
                    this.serialize.write_integer (ttype, 1);
                }
                if (base.has_field.has_field(1)) {
                    // Strings go through write_string under the same tags decode reads with
                    // read_string.
                    this.serialize.write_string (openid, 2);
                }
                if (base.has_field.has_field(2)) {
                    this.serialize.write_string (device, 3);
                }
                if (base.has_field.has_field(3)) {
                    this.serialize.write_string (os, 4);
                }
                if (base.has_field.has_field(4)) {
                    this.serialize.write_string (ip, 5);
                }
                if (base.has_field.has_field(5)) {
                    this.serialize.write_integer (network, 6);
                }
                if (base.has_field.has_field(6)) {
                    this.serialize.write_string (country, 7);
                }
                if (base.has_field.has_field(7)) {
                    this.serialize.write_integer (step, 8);
                }
                if (base.has_field.has_field(8)) {
                    this.serialize.write_integer (result, 9);
                }
                if (base.has_field.has_field(9)) {
                    this.serialize.write_integer (reason, 10);
                }
                if (base.has_field.has_field(10)) {
                    // Written last, because fields are emitted in ascending tag order.
                    this.serialize.write_integer (us_ts, 11);
                }

                return this.serialize.close ();
            }
            public override string ToString ()
            {
                // Lists set fields as label:value; in tag order, for example {ttype:1;step:3;}.
                string str = "{";
                if (base.has_field.has_field(0)) {
                    str += "ttype:" + ttype + ";";
                }
                if (base.has_field.has_field(1)) {
                    // A null string whose bit is set prints as openid:; since C# treats null as
                    // empty text in concatenation.
                    str += "openid:" + openid + ";";
                }
                if (base.has_field.has_field(2)) {
                    str += "device:" + device + ";";
                }
                if (base.has_field.has_field(3)) {
                    str += "os:" + os + ";";
                }
                if (base.has_field.has_field(4)) {
                    str += "ip:" + ip + ";";
                }
                if (base.has_field.has_field(5)) {
                    str += "network:" + network + ";";
                }
                if (base.has_field.has_field(6)) {
                    str += "country:" + country + ";";
                }
                if (base.has_field.has_field(7)) {
                    str += "step:" + step + ";";
                }
                if (base.has_field.has_field(8)) {
                    str += "result:" + result + ";";
                }
                if (base.has_field.has_field(9)) {
                    str += "reason:" + reason + ";";
                }
                if (base.has_field.has_field(10)) {
                    // us_ts appears last before the closing brace, matching its tag position.
                    str += "us_ts:" + us_ts + ";";
                }
                str += "}";
                return str;
            }
        
        }
    }
}
