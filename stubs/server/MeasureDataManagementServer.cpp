// Stand-in for the native measure data management server: the COM server behind
// MeasureDataManagementClass and DSMeasurementMC3Class. Built as libole32.so, it exports the
// CoCreateInstance that Mono loads, so every wrapper call goes through a real vtable. It keeps the
// state that its answers need and prints one trace line for each call it receives. It drives no
// device: a recording writes only the stream file's header.
#include <cstdarg>
#include <cstdint>
#include <cstdio>
#include <cstdlib>
#include <cstring>
#include <climits>
#include <fstream>
#include <map>
#include <string>
#include <vector>
#include <sys/stat.h>
#include <unistd.h>

typedef int32_t HRESULT;
typedef uint32_t ULONG;
typedef int16_t VARIANT_BOOL;
typedef char16_t* BSTR;

struct GUID {
  uint32_t a; uint16_t b, c; uint8_t d[8];
  bool operator==(const GUID& o) const { return !memcmp(this, &o, sizeof o); }
};
typedef const GUID& REFIID;

static GUID G(const char* s) {
  GUID g; unsigned d[8];
  sscanf(s, "%8x-%4hx-%4hx-%2x%2x-%2x%2x%2x%2x%2x%2x", &g.a, &g.b, &g.c, &d[0], &d[1], &d[2], &d[3], &d[4], &d[5], &d[6], &d[7]);
  for (int i = 0; i < 8; i++) g.d[i] = (uint8_t)d[i];
  return g;
}

static const HRESULT S_OK = 0, S_FALSE = 1, E_NOINTERFACE = (HRESULT)0x80004002, E_NOTIMPL = (HRESULT)0x80004001,
  E_UNEXPECTED = (HRESULT)0x8000FFFF, E_INVALIDARG = (HRESULT)0x80070057, STG_E_FILENOTFOUND = (HRESULT)0x80030002,
  STG_E_PATHNOTFOUND = (HRESULT)0x80030003, CONNECT_E_NOCONNECTION = (HRESULT)0x80040200,
  CONNECT_E_CANNOTCONNECT = (HRESULT)0x80040202, REGDB_E_CLASSNOTREG = (HRESULT)0x80040154;

static const GUID IID_IUnknown = G("00000000-0000-0000-C000-000000000046"),
  IID_IEnumVARIANT = G("00020404-0000-0000-C000-000000000046"),
  IID_IConnectionPointContainer = G("B196B284-BAB4-101A-B69C-00AA00341D07"),
  IID_IConnectionPoint = G("B196B286-BAB4-101A-B69C-00AA00341D07"),
  CLSID_MeasureDataManagement = G("7C55864A-FF01-4DCE-B36C-2B404804DBFB"),
  CLSID_DSMeasurementMC3 = G("339E257D-E8E1-4BC2-8D11-8551D4E70484"),
  IID_MeasureDataManagement = G("0FF0CF42-1751-4449-B864-6F452626EF74"),
  IID_IMDComponentComBridge = G("CB6758F2-2F39-4827-A160-2935F9BAE0A7"),
  IID_IMDBookmarksBridge = G("EB8D37CC-C9EF-445A-80D3-B44885D5509A"),
  IID_IMDMeasureDataPoolAccess = G("0A3700F9-4CAF-41FD-99C1-18A480CB79B5"),
  IID_IMDStatusBarPaneBridge = G("A895DB94-A31C-4A00-B05C-DAFD3BE10F01"),
  IID_IMDStatusBarProgressPaneBridge = G("387DAA6C-3492-4512-B469-CA8E79360DFA"),
  IID_IMDMeasurementChangedEvents = G("7A10A6A7-EA0A-4034-BA63-993E7650D8A3"),
  IID_IMDMeasurement = G("7267F262-AECB-4DA1-94B0-5A8A020D4BBF"),
  IID_IMDMeasurementBookmark = G("DEF1D505-946D-4B77-AB36-C9DD9ADF596D"),
  IID_IMDMeasurementBookmarks = G("C0E9F4D7-D588-4C89-BF3B-149D0BAF59CD"),
  IID_IDSMeasurementBookmark = G("6A248453-27AF-4580-B39F-CFDA104B8804"),
  IID_IDSMeasurementBookmarks = G("9335FE09-A124-431E-8278-2C25566F1DA9"),
  IID_IMDMeasurementMC3 = G("7BF5CFFD-EE15-4458-AC22-1FAAACA4C567"),
  IID_DSMeasurementMC3 = G("957A04C2-FE72-4739-9F80-6D74ADF05483"),
  IID_IDSMeasurementTriggerOptionsUserDataObject = G("1B086DB8-3664-4461-94A1-2CAB5729BCD0"),
  IID_IDSMeasurementFilesUserDataObject = G("2CEC7293-9262-4838-9042-7A967FA6D50F"),
  IID_IDSMeasurementFilesUserDataObject2 = G("EC877021-6A04-41A1-B0DF-965CCE8218B6"),
  IID_StandInBookmark = G("5E8E54D1-6C1B-4F5E-9A51-0B3C8E2D7F10");  // this stand-in's own bookmarks only

static void trace(const char* format, ...) {
  va_list args;
  va_start(args, format);
  printf("[stand-in] ");
  vprintf(format, args);
  printf("\n");
  fflush(stdout);
  va_end(args);
}

// BSTR in: UTF-16 text; BSTR out: malloc'd with its byte length before it, as Mono frees it.
static std::string str(const char16_t* s) {
  std::string r;
  for (; s && *s; s++) {
    unsigned c = *s;
    if (c < 0x80) r += (char)c;
    else if (c < 0x800) { r += (char)(0xC0 | c >> 6); r += (char)(0x80 | (c & 0x3F)); }
    else { r += (char)(0xE0 | c >> 12); r += (char)(0x80 | (c >> 6 & 0x3F)); r += (char)(0x80 | (c & 0x3F)); }
  }
  return r;
}

static BSTR bstr(const std::string& s) {
  std::u16string u;
  for (size_t i = 0; i < s.size(); i++) {
    unsigned char c = s[i];
    if (c < 0x80) u += (char16_t)c;
    else if (c < 0xE0) { u += (char16_t)((c & 0x1F) << 6 | (s[i + 1] & 0x3F)); i++; }
    else { u += (char16_t)((c & 0x0F) << 12 | (s[i + 1] & 0x3F) << 6 | (s[i + 2] & 0x3F)); i += 2; }
  }
  uint32_t bytes = (uint32_t)(u.size() * 2);
  char* p = (char*)malloc(4 + bytes + 2);
  memcpy(p, &bytes, 4);
  memcpy(p + 4, u.c_str(), bytes + 2);
  return (BSTR)(p + 4);
}

static void freeBstr(BSTR b) { free((char*)b - 4); }

static const char* yesNo(VARIANT_BOOL b) { return b ? "true" : "false"; }

struct IUnknown {
  virtual HRESULT QueryInterface(REFIID iid, void** out) = 0;
  virtual ULONG AddRef() = 0;
  virtual ULONG Release() = 0;
};

// Hands out p for a QueryInterface, or E_NOINTERFACE when p is null.
static HRESULT answer(void** out, IUnknown* p) {
  *out = p;
  if (!p) return E_NOINTERFACE;
  p->AddRef();
  return S_OK;
}

#define REFCOUNTED ULONG refs = 1; \
  ULONG AddRef() override { return ++refs; } \
  ULONG Release() override { ULONG r = --refs; if (!r) delete this; return r; }

struct IDispatch : IUnknown {
  virtual HRESULT GetTypeInfoCount(void*) = 0;
  virtual HRESULT GetTypeInfo(void*) = 0;
  virtual HRESULT GetIDsOfNames(void*) = 0;
  virtual HRESULT Invoke(void*) = 0;
};

struct VARIANT {
  uint16_t vt, reserved1, reserved2, reserved3;
  union { IUnknown* punkVal; int64_t llVal; };
  void* record;
};
static_assert(sizeof(VARIANT) == 24, "VARIANT as Mono passes it on x86-64");

struct IEnumVARIANT : IUnknown {
  virtual HRESULT Next(ULONG count, VARIANT* items, ULONG* fetched) = 0;
  virtual HRESULT Skip(ULONG count) = 0;
  virtual HRESULT Reset() = 0;
  virtual HRESULT Clone(IEnumVARIANT** out) = 0;
};

struct IMDStatusBarProgressPaneBridge : IUnknown {
  // The first three are IMDStatusBarPaneBridge's, in its order.
  virtual HRESULT SetText(BSTR text) = 0;
  virtual HRESULT SetTextColor(int color) = 0;
  virtual HRESULT SetBackgroundColor(int color) = 0;
  virtual HRESULT SetMaximum(int maximum) = 0;
  virtual HRESULT SetValue(int value) = 0;
};

struct IMDMeasurementChangedEvents : IUnknown {
  virtual HRESULT OnRangeChanged(int measurementIndex) = 0;
  virtual HRESULT OnPropertyChanged(int measurementIndex) = 0;
};

struct IConnectionPoint : IUnknown {
  virtual HRESULT GetConnectionInterface(GUID* iid) = 0;
  virtual HRESULT GetConnectionPointContainer(IUnknown** out) = 0;
  virtual HRESULT Advise(IUnknown* sink, uint32_t* cookie) = 0;
  virtual HRESULT Unadvise(uint32_t cookie) = 0;
  virtual HRESULT EnumConnections(void** out) = 0;
};

struct IConnectionPointContainer : IUnknown {
  virtual HRESULT EnumConnectionPoints(void** out) = 0;
  virtual HRESULT FindConnectionPoint(REFIID iid, IConnectionPoint** out) = 0;
};

// IDSMeasurementBookmarks has the first five members of this layout.
struct IMDMeasurementBookmarks : IUnknown {
  virtual HRESULT Item(int index, IUnknown** out) = 0;
  virtual HRESULT get_Count(int* out) = 0;
  virtual HRESULT GetEnumerator(IUnknown** out) = 0;
  virtual HRESULT Add(IUnknown* bookmark) = 0;
  virtual HRESULT Remove(int index) = 0;
  virtual HRESULT get_Color(uint32_t* out) = 0;
  virtual HRESULT put_Color(uint32_t color) = 0;
};

struct IMDMeasureDataPoolAccess : IUnknown {
  virtual HRESULT GetMeasurement(BSTR name, int forceLoad, IUnknown** out) = 0;
};

struct IMDBookmarksBridge : IUnknown {
  virtual HRESULT get_CurrentMeasurementBookmarks(IUnknown** out) = 0;
  virtual HRESULT ResetBookmarkCounter() = 0;
  virtual HRESULT ActivateBookmark(int measurementIndex, int bookmarkIndex) = 0;
  virtual HRESULT CreateAndAddBookmark(BSTR title, BSTR description, int type, double timestamp, VARIANT_BOOL ignoreMeasurementState, IUnknown** out) = 0;
  virtual HRESULT UpdateRecordedBookmark(int measurementIndex, int bookmarkIndex) = 0;
  virtual HRESULT UpdateCurrentMeasurementBookmark(int bookmarkIndex) = 0;
  virtual HRESULT ConfirmAllSetBookmarkDialogs() = 0;
  virtual HRESULT ShowFindBookmarksDialog(int* measurementIndices) = 0;
  virtual HRESULT CloseFindBookmarkDialog() = 0;
};

struct IMDComponentComBridge : IUnknown {
  virtual HRESULT SetSite(IUnknown* site) = 0;
  virtual HRESULT Connect() = 0;
  virtual HRESULT ConnectToOtherComponents() = 0;
  virtual HRESULT InsertGUIElements(int* out) = 0;
  virtual HRESULT StartupCompleted() = 0;
  virtual HRESULT ShutDownRequest(VARIANT_BOOL* out) = 0;
  virtual HRESULT RemoveComponentConnections() = 0;
  virtual HRESULT RemoveGUIElements() = 0;
  virtual HRESULT Disconnect() = 0;
  virtual HRESULT ExecuteCommand(int commandId) = 0;
  virtual HRESULT GetCommandState(int commandId, VARIANT_BOOL* enabled, VARIANT_BOOL* checked) = 0;
  virtual HRESULT GetBookmarkTypeState(int type, BSTR* name, VARIANT_BOOL* recording, VARIANT_BOOL* visualization) = 0;
  virtual HRESULT SetBookmarkTypeState(int type, VARIANT_BOOL recording, VARIANT_BOOL visualization) = 0;
  virtual HRESULT OnNewTimeCursorPosition(double position) = 0;
  virtual HRESULT OpenMeasurement(BSTR path) = 0;
  virtual HRESULT ExportMeasurement(BSTR name, BSTR exportPath) = 0;
  virtual HRESULT ExperimentContainsMeasurement(BSTR name, VARIANT_BOOL* out) = 0;
  virtual HRESULT AddToExperiment(BSTR name) = 0;
  virtual HRESULT SaveMeasurement(BSTR name) = 0;
  virtual HRESULT CloseMeasurement(BSTR name, VARIANT_BOOL ask) = 0;
  virtual HRESULT CloseAllMeasurements(VARIANT_BOOL ask) = 0;
  virtual HRESULT GetMeasurementByIndex(int index, IUnknown** out) = 0;
  virtual HRESULT GetMeasurement(BSTR name, IUnknown** out) = 0;
  virtual HRESULT RemoveVariable(BSTR fileName, BSTR platformName, BSTR variablePath) = 0;
  virtual HRESULT CreateTempFileName(BSTR prefix, BSTR extension, BSTR* out) = 0;
  virtual HRESULT AddSaveDisplayedDataFile(BSTR streamFile, IUnknown* storageInfo) = 0;
  virtual HRESULT GetCurrentMeasurementBookmarks(IUnknown** out) = 0;
  virtual HRESULT VariableNameChanged(IUnknown* variable, BSTR oldName, BSTR newName) = 0;
  virtual HRESULT UpdateBookmark(IUnknown* bookmark) = 0;
  virtual HRESULT SelectBookmark(int measurementIndex, int bookmarkIndex) = 0;
  virtual HRESULT OnBookmarkAdded(IUnknown* bookmark, int index) = 0;
  virtual HRESULT ConfigureBookmarks(int measurementIndex, int bookmarkIndex, int* activeMeasurements) = 0;
};

struct IMDMeasurementMC3 : IUnknown {
  virtual HRESULT get_PreTrigger(double* value) = 0;
  virtual HRESULT put_PreTrigger(double value) = 0;
  virtual HRESULT get_PostTrigger(double* value) = 0;
  virtual HRESULT put_PostTrigger(double value) = 0;
  virtual HRESULT StartMeasuring() = 0;
  virtual HRESULT StopMeasuring() = 0;
  virtual HRESULT StartRecording(BSTR streamFilePath, VARIANT options, int formatId) = 0;
  virtual HRESULT StopRecording() = 0;
};

struct IDSMeasurementTriggerOptionsUserDataObject : IDispatch {
  virtual HRESULT get_DeadTime(double* value) = 0;
  virtual HRESULT put_DeadTime(double value) = 0;
};

// IDSMeasurementFilesUserDataObject is this layout up to MDFXAxisResolution.
struct IDSMeasurementFilesUserDataObject2 : IDispatch {
  virtual HRESULT get_DelayedLoading(int* value) = 0;
  virtual HRESULT put_DelayedLoading(int value) = 0;
  virtual HRESULT get_MDFFormat(int* value) = 0;
  virtual HRESULT put_MDFFormat(int value) = 0;
  virtual HRESULT get_MDFXAxisDataType(int* value) = 0;
  virtual HRESULT put_MDFXAxisDataType(int value) = 0;
  virtual HRESULT get_MDFXAxisResolution(int* value) = 0;
  virtual HRESULT put_MDFXAxisResolution(int value) = 0;
  virtual HRESULT get_MDFVariableNameStorage(int* value) = 0;
  virtual HRESULT put_MDFVariableNameStorage(int value) = 0;
};

struct Bookmark final : IUnknown {
  REFCOUNTED
  std::string title, description;
  int type, number;
  double timestamp;
  HRESULT QueryInterface(REFIID iid, void** out) override {
    bool known = iid == IID_IUnknown || iid == IID_IMDMeasurementBookmark || iid == IID_IDSMeasurementBookmark || iid == IID_StandInBookmark;
    return answer(out, known ? this : nullptr);
  }
};

// The stand-in's own bookmark behind an interface pointer, or null for another object.
static Bookmark* asBookmark(IUnknown* p) {
  Bookmark* b = nullptr;
  if (p && p->QueryInterface(IID_StandInBookmark, (void**)&b) == S_OK) b->Release();
  return b;
}

struct Enumerator final : IEnumVARIANT {
  REFCOUNTED
  std::vector<Bookmark*> items;
  size_t position = 0;
  explicit Enumerator(const std::vector<Bookmark*>& list) : items(list) { for (Bookmark* b : items) b->AddRef(); }
  ~Enumerator() { for (Bookmark* b : items) b->Release(); }
  HRESULT QueryInterface(REFIID iid, void** out) override {
    return answer(out, iid == IID_IUnknown || iid == IID_IEnumVARIANT ? this : nullptr);
  }
  HRESULT Next(ULONG count, VARIANT* out, ULONG* fetched) override {
    trace("Enumerator: Next(%u)", count);
    ULONG n = 0;
    for (; n < count && position < items.size(); n++, position++) {
      memset(&out[n], 0, sizeof(VARIANT));
      out[n].vt = 13;  // VT_UNKNOWN
      out[n].punkVal = items[position];
      items[position]->AddRef();
    }
    if (fetched) *fetched = n;
    return n == count ? S_OK : S_FALSE;
  }
  HRESULT Skip(ULONG count) override { trace("Enumerator: Skip(%u)", count); position += count; return position <= items.size() ? S_OK : S_FALSE; }
  HRESULT Reset() override { trace("Enumerator: Reset()"); position = 0; return S_OK; }
  HRESULT Clone(IEnumVARIANT** out) override {
    trace("Enumerator: Clone()");
    Enumerator* e = new Enumerator(items);
    e->position = position;
    *out = e;
    return S_OK;
  }
};

struct Component;

// An open measurement: the file it came from and its own list of bookmarks.
struct Measurement final : IMDMeasurementBookmarks {
  REFCOUNTED
  Component* owner;
  std::string name, path;
  bool unsaved = false, inExperiment = false;
  std::vector<Bookmark*> bookmarks;
  Measurement(Component* c, const std::string& n, const std::string& p) : owner(c), name(n), path(p) {}
  ~Measurement() { for (Bookmark* b : bookmarks) b->Release(); }
  HRESULT QueryInterface(REFIID iid, void** out) override {
    bool known = iid == IID_IUnknown || iid == IID_IMDMeasurement || iid == IID_IMDMeasurementBookmarks || iid == IID_IDSMeasurementBookmarks;
    return answer(out, known ? this : nullptr);
  }
  HRESULT Item(int index, IUnknown** out) override {
    trace("Bookmarks of '%s': Item(%d)", name.c_str(), index);
    if (index < 0 || index >= (int)bookmarks.size()) return E_INVALIDARG;
    return answer((void**)out, bookmarks[index]);
  }
  HRESULT get_Count(int* out) override {
    trace("Bookmarks of '%s': Count", name.c_str());
    *out = (int)bookmarks.size();
    return S_OK;
  }
  HRESULT GetEnumerator(IUnknown** out) override {
    trace("Bookmarks of '%s': GetEnumerator()", name.c_str());
    *out = new Enumerator(bookmarks);
    return S_OK;
  }
  HRESULT Add(IUnknown* p) override {
    trace("Bookmarks of '%s': Add(%s)", name.c_str(), p ? "bookmark" : "null");
    return Insert(p, (int)bookmarks.size());
  }
  HRESULT Insert(IUnknown* p, int index) {
    Bookmark* b = asBookmark(p);
    if (!b || index < 0 || index > (int)bookmarks.size()) return E_INVALIDARG;
    b->AddRef();
    bookmarks.insert(bookmarks.begin() + index, b);
    return S_OK;
  }
  HRESULT Remove(int index) override {
    trace("Bookmarks of '%s': Remove(%d)", name.c_str(), index);
    if (index < 0 || index >= (int)bookmarks.size()) return E_INVALIDARG;
    bookmarks[index]->Release();
    bookmarks.erase(bookmarks.begin() + index);
    return S_OK;
  }
  HRESULT get_Color(uint32_t* out) override;
  HRESULT put_Color(uint32_t color) override;
};

struct ConnectionPoint final : IConnectionPoint {
  REFCOUNTED
  IUnknown* container;
  std::map<uint32_t, IMDMeasurementChangedEvents*> sinks;
  uint32_t lastCookie = 0;
  explicit ConnectionPoint(IUnknown* c) : container(c) {}
  HRESULT QueryInterface(REFIID iid, void** out) override {
    return answer(out, iid == IID_IUnknown || iid == IID_IConnectionPoint ? this : nullptr);
  }
  HRESULT GetConnectionInterface(GUID* iid) override { trace("GetConnectionInterface()"); *iid = IID_IMDMeasurementChangedEvents; return S_OK; }
  HRESULT GetConnectionPointContainer(IUnknown** out) override { trace("GetConnectionPointContainer()"); return answer((void**)out, container); }
  HRESULT Advise(IUnknown* sink, uint32_t* cookie) override {
    IMDMeasurementChangedEvents* events = nullptr;
    if (!sink || sink->QueryInterface(IID_IMDMeasurementChangedEvents, (void**)&events) != S_OK) return CONNECT_E_CANNOTCONNECT;
    sinks[*cookie = ++lastCookie] = events;
    trace("Advise(sink) -> cookie %u", *cookie);
    return S_OK;
  }
  HRESULT Unadvise(uint32_t cookie) override {
    trace("Unadvise(%u)", cookie);
    auto it = sinks.find(cookie);
    if (it == sinks.end()) return CONNECT_E_NOCONNECTION;
    it->second->Release();
    sinks.erase(it);
    return S_OK;
  }
  HRESULT EnumConnections(void**) override { trace("EnumConnections()"); return E_NOTIMPL; }
  void Raise(bool rangeChanged, int index) {
    for (auto& sink : sinks) {
      if (rangeChanged) sink.second->OnRangeChanged(index);
      else sink.second->OnPropertyChanged(index);
    }
  }
};

struct Component final : IMDComponentComBridge, IMDMeasurementBookmarks, IMDMeasureDataPoolAccess, IMDBookmarksBridge, IConnectionPointContainer {
  REFCOUNTED
  IUnknown* site = nullptr;
  IMDStatusBarProgressPaneBridge* pane = nullptr;
  bool progressPane = false, connected = false, findDialogOpen = false;
  std::map<int, bool> checkedCommands;
  std::map<int, std::pair<bool, bool>> bookmarkTypes;
  double timeCursor = 0;
  uint32_t color = 0;
  int bookmarkCounter = 0;
  std::vector<std::pair<std::string, IUnknown*>> saveDisplayedDataFiles;
  std::vector<Measurement*> measurements;
  Measurement* current = nullptr;
  ConnectionPoint* changedEvents = new ConnectionPoint(static_cast<IMDComponentComBridge*>(this));

  HRESULT QueryInterface(REFIID iid, void** out) override {
    IUnknown* p = nullptr;
    if (iid == IID_IUnknown || iid == IID_IMDComponentComBridge || iid == IID_MeasureDataManagement) p = static_cast<IMDComponentComBridge*>(this);
    else if (iid == IID_IMDMeasurementBookmarks || iid == IID_IDSMeasurementBookmarks) p = static_cast<IMDMeasurementBookmarks*>(this);
    else if (iid == IID_IMDMeasureDataPoolAccess) p = static_cast<IMDMeasureDataPoolAccess*>(this);
    else if (iid == IID_IMDBookmarksBridge) p = static_cast<IMDBookmarksBridge*>(this);
    else if (iid == IID_IConnectionPointContainer) p = static_cast<IConnectionPointContainer*>(this);
    return answer(out, p);
  }

  Measurement* Find(BSTR name) {
    std::string wanted = str(name);
    for (Measurement* m : measurements) if (m->name == wanted) return m;
    return nullptr;
  }
  int IndexOf(Measurement* m) {
    for (size_t i = 0; i < measurements.size(); i++) if (measurements[i] == m) return (int)i;
    return -1;
  }
  Bookmark* At(int measurementIndex, int bookmarkIndex) {
    if (measurementIndex < 0 || measurementIndex >= (int)measurements.size()) return nullptr;
    std::vector<Bookmark*>& list = measurements[measurementIndex]->bookmarks;
    return bookmarkIndex < 0 || bookmarkIndex >= (int)list.size() ? nullptr : list[bookmarkIndex];
  }
  void Close(Measurement* m) {
    measurements.erase(measurements.begin() + IndexOf(m));
    if (current == m) current = measurements.empty() ? nullptr : measurements.back();
    m->owner = nullptr;
    m->Release();
  }
  void Changed(Measurement* m, bool rangeChanged) {
    m->unsaved = true;
    changedEvents->Raise(rangeChanged, IndexOf(m));
  }

  // IMDComponentComBridge
  HRESULT SetSite(IUnknown* s) override {
    trace("SetSite(%s)", s ? "site" : "null");
    if (s) s->AddRef();
    if (site) site->Release();
    site = s;
    return S_OK;
  }
  HRESULT Connect() override { trace("Connect()"); connected = true; return S_OK; }
  HRESULT ConnectToOtherComponents() override { trace("ConnectToOtherComponents()"); return S_OK; }
  HRESULT InsertGUIElements(int* out) override {
    trace("InsertGUIElements()");
    if (!pane && site) {
      progressPane = site->QueryInterface(IID_IMDStatusBarProgressPaneBridge, (void**)&pane) == S_OK;
      if (!progressPane) site->QueryInterface(IID_IMDStatusBarPaneBridge, (void**)&pane);
    }
    *out = pane ? 1 : 0;
    return S_OK;
  }
  HRESULT StartupCompleted() override { trace("StartupCompleted()"); return S_OK; }
  HRESULT ShutDownRequest(VARIANT_BOOL* out) override {
    trace("ShutDownRequest()");
    *out = -1;
    for (Measurement* m : measurements) if (m->unsaved) *out = 0;
    return S_OK;
  }
  HRESULT RemoveComponentConnections() override { trace("RemoveComponentConnections()"); return S_OK; }
  HRESULT RemoveGUIElements() override {
    trace("RemoveGUIElements()");
    if (pane) pane->Release();
    pane = nullptr;
    return S_OK;
  }
  HRESULT Disconnect() override { trace("Disconnect()"); connected = false; return S_OK; }
  HRESULT ExecuteCommand(int id) override {
    trace("ExecuteCommand(%d)", id);
    if (!connected) return E_UNEXPECTED;
    checkedCommands[id] = !checkedCommands[id];
    return S_OK;
  }
  HRESULT GetCommandState(int id, VARIANT_BOOL* enabled, VARIANT_BOOL* checked) override {
    trace("GetCommandState(%d)", id);
    *enabled = connected ? -1 : 0;
    *checked = checkedCommands[id] ? -1 : 0;
    return S_OK;
  }
  std::pair<bool, bool>& TypeState(int type) {
    if (!bookmarkTypes.count(type)) bookmarkTypes[type] = std::make_pair(true, true);
    return bookmarkTypes[type];
  }
  HRESULT GetBookmarkTypeState(int type, BSTR* name, VARIANT_BOOL* recording, VARIANT_BOOL* visualization) override {
    trace("GetBookmarkTypeState(%d)", type);
    *name = bstr("Bookmark type " + std::to_string(type));
    *recording = TypeState(type).first ? -1 : 0;
    *visualization = TypeState(type).second ? -1 : 0;
    return S_OK;
  }
  HRESULT SetBookmarkTypeState(int type, VARIANT_BOOL recording, VARIANT_BOOL visualization) override {
    trace("SetBookmarkTypeState(%d, %s, %s)", type, yesNo(recording), yesNo(visualization));
    TypeState(type) = std::make_pair(recording != 0, visualization != 0);
    return S_OK;
  }
  HRESULT OnNewTimeCursorPosition(double position) override {
    trace("OnNewTimeCursorPosition(%g)", position);
    timeCursor = position;
    return S_OK;
  }
  HRESULT OpenMeasurement(BSTR p) override {
    std::string path = str(p);
    trace("OpenMeasurement('%s')", path.c_str());
    struct stat info;
    char full[PATH_MAX];
    if (stat(path.c_str(), &info) != 0 || !S_ISREG(info.st_mode) || !realpath(path.c_str(), full)) return STG_E_FILENOTFOUND;
    std::string file = path.substr(path.find_last_of('/') + 1);
    if (pane) {
      BSTR text = bstr(file);
      pane->SetText(text);
      freeBstr(text);
      if (progressPane) {
        pane->SetMaximum((int)info.st_size);
        pane->SetValue((int)info.st_size);
      }
    }
    measurements.push_back(current = new Measurement(this, file.substr(0, file.find_last_of('.')), full));
    return S_OK;
  }
  HRESULT ExportMeasurement(BSTR name, BSTR exportPath) override {
    trace("ExportMeasurement('%s', '%s')", str(name).c_str(), str(exportPath).c_str());
    Measurement* m = Find(name);
    if (!m) return E_INVALIDARG;
    std::ifstream in(m->path, std::ios::binary);
    std::ofstream out(str(exportPath), std::ios::binary);
    if (!in || !out) return STG_E_PATHNOTFOUND;
    out << in.rdbuf();
    return S_OK;
  }
  HRESULT ExperimentContainsMeasurement(BSTR name, VARIANT_BOOL* out) override {
    trace("ExperimentContainsMeasurement('%s')", str(name).c_str());
    Measurement* m = Find(name);
    *out = m && m->inExperiment ? -1 : 0;
    return S_OK;
  }
  HRESULT AddToExperiment(BSTR name) override {
    trace("AddToExperiment('%s')", str(name).c_str());
    Measurement* m = Find(name);
    if (!m) return E_INVALIDARG;
    m->inExperiment = true;
    return S_OK;
  }
  HRESULT SaveMeasurement(BSTR name) override {
    trace("SaveMeasurement('%s')", str(name).c_str());
    Measurement* m = Find(name);
    if (!m) return E_INVALIDARG;
    m->unsaved = false;
    return S_OK;
  }
  HRESULT CloseMeasurement(BSTR name, VARIANT_BOOL ask) override {
    trace("CloseMeasurement('%s', %s)", str(name).c_str(), yesNo(ask));
    Measurement* m = Find(name);
    if (!m) return E_INVALIDARG;
    Close(m);
    return S_OK;
  }
  HRESULT CloseAllMeasurements(VARIANT_BOOL ask) override {
    trace("CloseAllMeasurements(%s)", yesNo(ask));
    while (!measurements.empty()) Close(measurements.back());
    return S_OK;
  }
  HRESULT GetMeasurementByIndex(int index, IUnknown** out) override {
    trace("GetMeasurementByIndex(%d)", index);
    *out = nullptr;
    return index < 0 || index >= (int)measurements.size() ? E_INVALIDARG : answer((void**)out, measurements[index]);
  }
  HRESULT GetMeasurement(BSTR name, IUnknown** out) override {
    trace("GetMeasurement('%s')", str(name).c_str());
    *out = nullptr;
    Measurement* m = Find(name);
    return m ? answer((void**)out, m) : E_INVALIDARG;
  }
  HRESULT RemoveVariable(BSTR fileName, BSTR platformName, BSTR variablePath) override {
    std::string file = str(fileName);
    trace("RemoveVariable('%s', '%s', '%s')", file.c_str(), str(platformName).c_str(), str(variablePath).c_str());
    char full[PATH_MAX];
    if (!realpath(file.c_str(), full)) return E_INVALIDARG;
    for (Measurement* m : measurements) {
      if (m->path == full) {
        Changed(m, true);
        return S_OK;
      }
    }
    return E_INVALIDARG;
  }
  HRESULT CreateTempFileName(BSTR prefix, BSTR extension, BSTR* out) override {
    std::string ext = str(extension);
    trace("CreateTempFileName('%s', '%s')", str(prefix).c_str(), ext.c_str());
    const char* folder = getenv("TMPDIR");
    std::string path;
    if (!ext.empty() && ext[0] != '.') ext = "." + ext;
    for (int n = 1; path.empty() || access(path.c_str(), F_OK) == 0; n++)
      path = std::string(folder && *folder ? folder : "/tmp") + "/" + str(prefix) + std::to_string(n) + ext;
    *out = bstr(path);
    return S_OK;
  }
  HRESULT AddSaveDisplayedDataFile(BSTR streamFile, IUnknown* storageInfo) override {
    trace("AddSaveDisplayedDataFile('%s', %s)", str(streamFile).c_str(), storageInfo ? "storage information" : "null");
    if (storageInfo) storageInfo->AddRef();
    saveDisplayedDataFiles.push_back(std::make_pair(str(streamFile), storageInfo));
    return S_OK;
  }
  HRESULT GetCurrentMeasurementBookmarks(IUnknown** out) override {
    trace("GetCurrentMeasurementBookmarks()");
    *out = nullptr;
    return current ? answer((void**)out, current) : E_UNEXPECTED;
  }
  HRESULT VariableNameChanged(IUnknown* variable, BSTR oldName, BSTR newName) override {
    trace("VariableNameChanged(%s, '%s', '%s')", variable ? "variable" : "null", str(oldName).c_str(), str(newName).c_str());
    for (Measurement* m : measurements) Changed(m, false);
    return S_OK;
  }
  HRESULT UpdateBookmark(IUnknown* bookmark) override {
    Bookmark* b = asBookmark(bookmark);
    trace("UpdateBookmark(%s)", b ? b->title.c_str() : "null");
    for (Bookmark* in : current ? current->bookmarks : std::vector<Bookmark*>()) if (in == b) return S_OK;
    return E_INVALIDARG;
  }
  HRESULT SelectBookmark(int measurementIndex, int bookmarkIndex) override {
    trace("SelectBookmark(%d, %d)", measurementIndex, bookmarkIndex);
    if (!At(measurementIndex, bookmarkIndex)) return E_INVALIDARG;
    current = measurements[measurementIndex];
    return S_OK;
  }
  HRESULT OnBookmarkAdded(IUnknown* bookmark, int index) override {
    trace("OnBookmarkAdded(%s, %d)", bookmark ? "bookmark" : "null", index);
    return current ? current->Insert(bookmark, index) : E_UNEXPECTED;
  }
  HRESULT ConfigureBookmarks(int measurementIndex, int bookmarkIndex, int* activeMeasurements) override {
    trace("ConfigureBookmarks(%d, %d, %s)", measurementIndex, bookmarkIndex, activeMeasurements ? "array" : "null");
    return At(measurementIndex, bookmarkIndex) ? S_OK : E_INVALIDARG;
  }

  // IMDMeasurementBookmarks and IDSMeasurementBookmarks: the current measurement's list
  HRESULT Item(int index, IUnknown** out) override { *out = nullptr; return current ? current->Item(index, out) : E_UNEXPECTED; }
  HRESULT get_Count(int* out) override { return current ? current->get_Count(out) : E_UNEXPECTED; }
  HRESULT GetEnumerator(IUnknown** out) override { return current ? current->GetEnumerator(out) : E_UNEXPECTED; }
  HRESULT Add(IUnknown* bookmark) override { return current ? current->Add(bookmark) : E_UNEXPECTED; }
  HRESULT Remove(int index) override { return current ? current->Remove(index) : E_UNEXPECTED; }
  HRESULT get_Color(uint32_t* out) override { trace("Color"); *out = color; return S_OK; }
  HRESULT put_Color(uint32_t value) override {
    trace("Color = 0x%06X", value);
    color = value;
    if (pane) pane->SetTextColor((int)value);
    return S_OK;
  }

  // IMDMeasureDataPoolAccess
  HRESULT GetMeasurement(BSTR name, int forceLoad, IUnknown** out) override {
    trace("GetMeasurement('%s', %d)", str(name).c_str(), forceLoad);
    *out = nullptr;
    Measurement* m = Find(name);
    return m ? answer((void**)out, m) : E_INVALIDARG;
  }

  // IMDBookmarksBridge
  HRESULT get_CurrentMeasurementBookmarks(IUnknown** out) override { return GetCurrentMeasurementBookmarks(out); }
  HRESULT ResetBookmarkCounter() override { trace("ResetBookmarkCounter()"); bookmarkCounter = 0; return S_OK; }
  HRESULT ActivateBookmark(int measurementIndex, int bookmarkIndex) override {
    Bookmark* b = At(measurementIndex, bookmarkIndex);
    trace("ActivateBookmark(%d, %d): #%d '%s'", measurementIndex, bookmarkIndex, b ? b->number : 0, b ? b->title.c_str() : "");
    if (!b) return E_INVALIDARG;
    current = measurements[measurementIndex];
    return S_OK;
  }
  HRESULT CreateAndAddBookmark(BSTR title, BSTR description, int type, double timestamp, VARIANT_BOOL ignoreMeasurementState, IUnknown** out) override {
    trace("CreateAndAddBookmark('%s', '%s', %d, %g, %s)", str(title).c_str(), str(description).c_str(), type, timestamp, yesNo(ignoreMeasurementState));
    *out = nullptr;
    if (!current && !ignoreMeasurementState) return E_UNEXPECTED;
    Bookmark* b = new Bookmark();
    b->title = str(title);
    b->description = str(description);
    b->type = type;
    b->timestamp = timestamp;
    b->number = ++bookmarkCounter;
    if (current) current->Insert(b, (int)current->bookmarks.size());
    *out = b;
    return S_OK;
  }
  HRESULT UpdateRecordedBookmark(int measurementIndex, int bookmarkIndex) override {
    Bookmark* b = At(measurementIndex, bookmarkIndex);
    trace("UpdateRecordedBookmark(%d, %d): #%d '%s'", measurementIndex, bookmarkIndex, b ? b->number : 0, b ? b->title.c_str() : "");
    return b ? S_OK : E_INVALIDARG;
  }
  HRESULT UpdateCurrentMeasurementBookmark(int bookmarkIndex) override {
    Bookmark* b = current ? At(IndexOf(current), bookmarkIndex) : nullptr;
    trace("UpdateCurrentMeasurementBookmark(%d): #%d '%s'", bookmarkIndex, b ? b->number : 0, b ? b->title.c_str() : "");
    return b ? S_OK : E_INVALIDARG;
  }
  HRESULT ConfirmAllSetBookmarkDialogs() override { trace("ConfirmAllSetBookmarkDialogs()"); return S_OK; }
  HRESULT ShowFindBookmarksDialog(int* measurementIndices) override {
    trace("ShowFindBookmarksDialog(%s)", measurementIndices ? "array" : "null");
    findDialogOpen = true;
    return S_OK;
  }
  HRESULT CloseFindBookmarkDialog() override {
    trace("CloseFindBookmarkDialog()");
    if (!findDialogOpen) return E_UNEXPECTED;
    findDialogOpen = false;
    return S_OK;
  }

  // IConnectionPointContainer
  HRESULT EnumConnectionPoints(void**) override { trace("EnumConnectionPoints()"); return E_NOTIMPL; }
  HRESULT FindConnectionPoint(REFIID iid, IConnectionPoint** out) override {
    trace("FindConnectionPoint(%08X-...)", iid.a);
    *out = nullptr;
    return iid == IID_IMDMeasurementChangedEvents ? answer((void**)out, changedEvents) : CONNECT_E_NOCONNECTION;
  }
};

HRESULT Measurement::get_Color(uint32_t* out) { return owner ? owner->get_Color(out) : E_UNEXPECTED; }
HRESULT Measurement::put_Color(uint32_t color) { return owner ? owner->put_Color(color) : E_UNEXPECTED; }

struct MeasurementMC3 final : IMDMeasurementMC3 {
  REFCOUNTED
  double preTrigger = 0, postTrigger = 0;
  bool measuring = false;
  FILE* recording = nullptr;
  HRESULT QueryInterface(REFIID iid, void** out) override {
    bool known = iid == IID_IUnknown || iid == IID_IMDMeasurementMC3 || iid == IID_DSMeasurementMC3;
    return answer(out, known ? this : nullptr);
  }
  HRESULT get_PreTrigger(double* value) override { trace("get_PreTrigger()"); *value = preTrigger; return S_OK; }
  HRESULT put_PreTrigger(double value) override { trace("put_PreTrigger(%g)", value); preTrigger = value; return S_OK; }
  HRESULT get_PostTrigger(double* value) override { trace("get_PostTrigger()"); *value = postTrigger; return S_OK; }
  HRESULT put_PostTrigger(double value) override { trace("put_PostTrigger(%g)", value); postTrigger = value; return S_OK; }
  HRESULT StartMeasuring() override { trace("StartMeasuring()"); measuring = true; return S_OK; }
  HRESULT StopMeasuring() override {
    trace("StopMeasuring()");
    if (recording) StopRecording();
    measuring = false;
    return S_OK;
  }
  HRESULT StartRecording(BSTR streamFilePath, VARIANT options, int formatId) override {
    std::string path = str(streamFilePath);
    trace("StartRecording('%s', options vt %d, %d)", path.c_str(), options.vt, formatId);
    if (!measuring || recording) return E_UNEXPECTED;
    if (!(recording = fopen(path.c_str(), "w"))) return STG_E_PATHNOTFOUND;
    fprintf(recording, "MC3 stream\nFormatID=%d\nPreTrigger=%g\nPostTrigger=%g\n", formatId, preTrigger, postTrigger);
    IUnknown* o = options.vt == 13 || options.vt == 9 ? options.punkVal : nullptr;  // VT_UNKNOWN or VT_DISPATCH
    IDSMeasurementTriggerOptionsUserDataObject* trigger = nullptr;
    IDSMeasurementFilesUserDataObject2* files = nullptr;
    double deadTime;
    int value;
    if (o && o->QueryInterface(IID_IDSMeasurementTriggerOptionsUserDataObject, (void**)&trigger) == S_OK) {
      trigger->get_DeadTime(&deadTime);
      fprintf(recording, "DeadTime=%g\n", deadTime);
      trigger->Release();
    }
    bool second = o && o->QueryInterface(IID_IDSMeasurementFilesUserDataObject2, (void**)&files) == S_OK;
    if (o && (second || o->QueryInterface(IID_IDSMeasurementFilesUserDataObject, (void**)&files) == S_OK)) {
      files->get_DelayedLoading(&value);
      fprintf(recording, "DelayedLoading=%d\n", value);
      files->get_MDFFormat(&value);
      fprintf(recording, "MDFFormat=%d\n", value);
      files->get_MDFXAxisDataType(&value);
      fprintf(recording, "MDFXAxisDataType=%d\n", value);
      files->get_MDFXAxisResolution(&value);
      fprintf(recording, "MDFXAxisResolution=%d\n", value);
      if (second) {
        files->get_MDFVariableNameStorage(&value);
        fprintf(recording, "MDFVariableNameStorage=%d\n", value);
      }
      files->Release();
    }
    fflush(recording);
    return S_OK;
  }
  HRESULT StopRecording() override {
    trace("StopRecording()");
    if (!recording) return E_UNEXPECTED;
    fclose(recording);
    recording = nullptr;
    return S_OK;
  }
};

extern "C" HRESULT CoCreateInstance(REFIID clsid, IUnknown* outer, uint32_t context, REFIID iid, void** out) {
  IUnknown* created = nullptr;
  if (clsid == CLSID_MeasureDataManagement) created = static_cast<IMDComponentComBridge*>(new Component());
  else if (clsid == CLSID_DSMeasurementMC3) created = new MeasurementMC3();
  trace("CoCreateInstance(%08X-...) -> %s", clsid.a, created ? "created" : "class not registered");
  *out = nullptr;
  if (!created) return REGDB_E_CLASSNOTREG;
  HRESULT hr = created->QueryInterface(iid, out);
  created->Release();
  return hr;
}
