/*
 * Defines the request and response of a version check as two Sproto message types nested in one
 * holder class. The request carries four strings and one integer. The response carries a status
 * code, seven strings and one nested common.ServerCommon object. Both follow the same pattern:
 * setters mark has_field slots, decode assigns through those setters, and encode and ToString read
 * the slots to decide which fields to include. In both classes the wire tag is the slot number
 * plus one.
 */
using System;
using Sproto;

namespace SprotoType{
public class CheckVersion {

//request check_version 1
public class request : SprotoTypeBase {
	/// <summary>
	/// Handed to the base class by both constructors. The properties below use slots 0 through 4.
	/// </summary>
	private static int max_field_count = 6;
	public request() : base(max_field_count) { }
	public request(byte[] buffer) : base(max_field_count, buffer) {
		// Decoding happens inside the constructor, right after the base class receives the buffer,
		// so the fields are ready as soon as construction returns.
		decode();
	}
	private string _client_version;
	public string client_version {
		get {
			return _client_version;
		}
		set {
			// Assigning null still marks slot 0, so HasClient_version reports true even when the
			// stored string is null.
			base.has_field.set_field(0,  true);
			_client_version = value;
		}
	}
	public bool HasClient_version {
		get {
			return base.has_field.has_field(0);
		}
	}
	private string _platform;
	public string platform {
		get {
			return _platform;
		}
		set {
			base.has_field.set_field(1,  true);
			_platform = value;
		}
	}
	public bool HasPlatform {
		get {
			return base.has_field.has_field(1);
		}
	}
	private string _data_ver;
	public string data_ver {
		get {
			return _data_ver;
		}
		set {
			base.has_field.set_field(2,  true);
			_data_ver = value;
		}
	}
	public bool HasData_ver {
		get {
			return base.has_field.has_field(2);
		}
	}
	private string _client_sig;
	public string client_sig {
		get {
			return _client_sig;
		}
		set {
			base.has_field.set_field(3,  true);
			_client_sig = value;
		}
	}
	public bool HasClient_sig {
		get {
			return base.has_field.has_field(3);
		}
	}
	private long _client_type;
	public long client_type {
		get {
			return _client_type;
		}
		set {
			base.has_field.set_field(4,  true);
			_client_type = value;
		}
	}
	/// <summary>
	/// Reports whether slot 4 was marked, which is the only way to tell a client_type of 0 that was
	/// sent from one that was never set.
	/// </summary>
	public bool HasClient_type {
		get {
			return base.has_field.has_field(4);
		}
	}
	protected override void decode() {
        int tag = -1;
        // Loops until read_tag returns -1. Tags 1 to 5 map to slots 0 to 4. Any other tag is
        // consumed by read_unknow_data and its data is dropped, so the reader stays aligned with
        // the stream.
        while (-1 != (tag = deserialize.read_tag())) {
            switch (tag) {
                case 1 /* String client_version */ :
                    this.client_version = deserialize.read_string();
                    break;
                case 2 /* String platform */ :
                    this.platform = deserialize.read_string();
                    break;
                case 3 /* String data_ver */ :
                    this.data_ver = deserialize.read_string();
                    break;
                case 4 /* String client_sig */ :
                    this.client_sig = deserialize.read_string();
                    break;
                case 5 /* Integer client_type */ :
                    this.client_type = deserialize.read_integer();
                    break;
                default:
                    deserialize.read_unknow_data();
                    break;
            }
        }
    }
    // $encode function name is encode . fix name warning
    public override int encode(SprotoStream stream) {
        serialize.open(stream);
        // Each field is written only when its slot is marked, in ascending tag order from 1 to 5.
        // The result of serialize.close() is returned unchanged.
        if (base.has_field.has_field(0)) {
            serialize.write_string(client_version, 1 /* String client_version */ );
        }
        if (base.has_field.has_field(1)) {
            serialize.write_string(platform, 2 /* String platform */ );
        }
        if (base.has_field.has_field(2)) {
            serialize.write_string(data_ver, 3 /* String data_ver */ );
        }
        if (base.has_field.has_field(3)) {
            serialize.write_string(client_sig, 4 /* String client_sig */ );
        }
        if (base.has_field.has_field(4)) {
            serialize.write_integer(client_type, 5 /* Integer client_type */ );
        }
        return serialize.close();
    }
	public override string ToString() {
		// Builds name:value; pairs for the marked fields inside braces. With only platform "ios"
		// set, the result is {platform:ios;}.
		string ret = "{";
		if (base.has_field.has_field(0)) {
			ret = ret + "client_version:" + client_version + ";";
		}
		if (base.has_field.has_field(1)) {
			ret = ret + "platform:" + platform + ";";
		}
		if (base.has_field.has_field(2)) {
			ret = ret + "data_ver:" + data_ver + ";";
		}
		if (base.has_field.has_field(3)) {
			ret = ret + "client_sig:" + client_sig + ";";
		}
		if (base.has_field.has_field(4)) {
			ret = ret + "client_type:" + client_type + ";";
		}
		ret+="}";
		return ret;
	}
}

//response 
public class response : SprotoTypeBase {
	/// <summary>
	/// Passed to the base class. The properties below occupy slots 0 through 8.
	/// </summary>
	private static int max_field_count = 10;
	public response() : base(max_field_count) { }
	public response(byte[] buffer) : base(max_field_count, buffer) {
		decode();
	}
	private long _code;
	public long code {
		get {
			return _code;
		}
		set {
			// Marking slot 0 lets encode and HasCode separate a code of 0 that was set from one
			// that was never assigned.
			base.has_field.set_field(0,  true);
			_code = value;
		}
	}
	public bool HasCode {
		get {
			return base.has_field.has_field(0);
		}
	}
	private string _version;
	public string version {
		get {
			return _version;
		}
		set {
			base.has_field.set_field(1,  true);
			_version = value;
		}
	}
	public bool HasVersion {
		get {
			return base.has_field.has_field(1);
		}
	}
	private string _salt;
	public string salt {
		get {
			return _salt;
		}
		set {
			base.has_field.set_field(2,  true);
			_salt = value;
		}
	}
	public bool HasSalt {
		get {
			return base.has_field.has_field(2);
		}
	}
	private string _url;
	public string url {
		get {
			return _url;
		}
		set {
			base.has_field.set_field(3,  true);
			_url = value;
		}
	}
	public bool HasUrl {
		get {
			return base.has_field.has_field(3);
		}
	}
	private string _lua_conf;
	public string lua_conf {
		get {
			return _lua_conf;
		}
		set {
			base.has_field.set_field(4,  true);
			_lua_conf = value;
		}
	}
	public bool HasLua_conf {
		get {
			return base.has_field.has_field(4);
		}
	}
	private string _datasheet_conf;
	public string datasheet_conf {
		get {
			return _datasheet_conf;
		}
		set {
			base.has_field.set_field(5,  true);
			_datasheet_conf = value;
		}
	}
	public bool HasDatasheet_conf {
		get {
			return base.has_field.has_field(5);
		}
	}
	/// <summary>
	/// Holds a reference to a nested message object. Assigning it marks slot 6, but later changes
	/// made to that object do not touch this message's has_field bits.
	/// </summary>
	private common.ServerCommon _ud;
	public common.ServerCommon ud {
		get {
			return _ud;
		}
		set {
			base.has_field.set_field(6,  true);
			_ud = value;
		}
	}
	public bool HasUd {
		get {
			return base.has_field.has_field(6);
		}
	}
	private string _client_ver;
	public string client_ver {
		get {
			return _client_ver;
		}
		set {
			base.has_field.set_field(7,  true);
			_client_ver = value;
		}
	}
	public bool HasClient_ver {
		get {
			return base.has_field.has_field(7);
		}
	}
	private string _about_server;
	public string about_server {
		get {
			return _about_server;
		}
		set {
			base.has_field.set_field(8,  true);
			_about_server = value;
		}
	}
	public bool HasAbout_server {
		get {
			return base.has_field.has_field(8);
		}
	}
	protected override void decode() {
        int tag = -1;
        // Same loop as in the request: tags 1 to 9 map to slots 0 to 8, and unknown tags are
        // skipped by read_unknow_data.
        while (-1 != (tag = deserialize.read_tag())) {
            switch (tag) {
                case 1 /* Integer code */ :
                    this.code = deserialize.read_integer();
                    break;
                case 2 /* String version */ :
                    this.version = deserialize.read_string();
                    break;
                case 3 /* String salt */ :
                    this.salt = deserialize.read_string();
                    break;
                case 4 /* String url */ :
                    this.url = deserialize.read_string();
                    break;
                case 5 /* String lua_conf */ :
                    this.lua_conf = deserialize.read_string();
                    break;
                case 6 /* String datasheet_conf */ :
                    this.datasheet_conf = deserialize.read_string();
                    break;
                case 7 /* Object ud */ :
                    // read_obj<common.ServerCommon> decodes the embedded message for tag 7, and
                    // the setter then marks slot 6.
                    this.ud = deserialize.read_obj<common.ServerCommon>();
                    break;
                case 8 /* String client_ver */ :
                    this.client_ver = deserialize.read_string();
                    break;
                case 9 /* String about_server */ :
                    this.about_server = deserialize.read_string();
                    break;
                default:
                    deserialize.read_unknow_data();
                    break;
            }
        }
    }
    // $encode function name is encode . fix name warning
    public override int encode(SprotoStream stream) {
        serialize.open(stream);
        // Nine guarded writes in slot order, giving tags 1 to 9. A response with nothing assigned
        // writes no fields before close.
        if (base.has_field.has_field(0)) {
            serialize.write_integer(code, 1 /* Integer code */ );
        }
        if (base.has_field.has_field(1)) {
            serialize.write_string(version, 2 /* String version */ );
        }
        if (base.has_field.has_field(2)) {
            serialize.write_string(salt, 3 /* String salt */ );
        }
        if (base.has_field.has_field(3)) {
            serialize.write_string(url, 4 /* String url */ );
        }
        if (base.has_field.has_field(4)) {
            serialize.write_string(lua_conf, 5 /* String lua_conf */ );
        }
        if (base.has_field.has_field(5)) {
            serialize.write_string(datasheet_conf, 6 /* String datasheet_conf */ );
        }
        if (base.has_field.has_field(6)) {
            // The nested object goes through write_obj under tag 7 instead of through one of the
            // scalar writers.
            serialize.write_obj( ud, 7 /* Object ud */ );
        }
        if (base.has_field.has_field(7)) {
            serialize.write_string(client_ver, 8 /* String client_ver */ );
        }
        if (base.has_field.has_field(8)) {
            serialize.write_string(about_server, 9 /* String about_server */ );
        }
        return serialize.close();
    }
	public override string ToString() {
		string ret = "{";
		if (base.has_field.has_field(0)) {
			ret = ret + "code:" + code + ";";
		}
		if (base.has_field.has_field(1)) {
			ret = ret + "version:" + version + ";";
		}
		if (base.has_field.has_field(2)) {
			ret = ret + "salt:" + salt + ";";
		}
		if (base.has_field.has_field(3)) {
			ret = ret + "url:" + url + ";";
		}
		if (base.has_field.has_field(4)) {
			ret = ret + "lua_conf:" + lua_conf + ";";
		}
		if (base.has_field.has_field(5)) {
			ret = ret + "datasheet_conf:" + datasheet_conf + ";";
		}
		if (base.has_field.has_field(6)) {
			// ud appears through its own ToString. A null ud whose slot is marked adds nothing
			// after the label, because string concatenation treats null as empty.
			ret = ret + "ud:" + ud + ";";
		}
		if (base.has_field.has_field(7)) {
			ret = ret + "client_ver:" + client_ver + ";";
		}
		if (base.has_field.has_field(8)) {
			ret = ret + "about_server:" + about_server + ";";
		}
		ret+="}";
		return ret;
	}
}
}


} // end of namespace
